// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIContent, GUIStyle, GUISkin, GUIUtility, Event, EventType).
// Nothing is drawn: each OnGUI pass records the controls it draws, with their rects on screen, for the host to
// show. A click given by the host is taken by the first Button, in the order drawn, whose rect holds it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyle(string name) { this.name = name; }
		/// <summary>
		/// Unity converts a string to the style of that name in the current skin; this stub only
		/// makes a new style that carries the name.
		/// </summary>
		public static implicit operator GUIStyle(string name) => new GUIStyle(name);
	}

	public class GUISkin : Object { }

	public class GUIContent
	{
		public string text = string.Empty, tooltip = string.Empty;
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	// Each OnGUI pass here stands for a frame's repaint pass.
	public enum EventType { Repaint }

	public class Event
	{
		public Vector2 mousePosition;
		/// <summary>
		/// In this stub the type is always Repaint, whereas Unity also sends OnGUI layout, mouse
		/// and keyboard events.
		/// </summary>
		public EventType type = EventType.Repaint;
		public static Event current { get; internal set; } = new Event();
	}

	public static class GUIUtility
	{
		// The control that holds the mouse from the press until the release is handled; 0 when none does.
		public static int hotControl;
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Matrix4x4 toPivot = Matrix4x4.TRS(new Vector3(pivot.x, pivot.y, 0), Quaternion.identity, Vector3.one);
			GUI.matrix = toPivot * Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, angle), Vector3.one) * toPivot.inverse * GUI.matrix;
		}
	}

	// One control drawn in the last OnGUI pass.
	public class GUIControl
	{
		public string kind, text, image, style;
		public Rect rect;
		public override string ToString() =>
			$"{kind} \"{text.Replace("\n", "\\n")}\"" + (image != null ? $" [{image}]" : "") + (string.IsNullOrEmpty(style) ? "" : $" <{style}>") + $" {rect}";
	}

	public class GUILayoutOption
	{
		internal float? width, height;
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public delegate void WindowFunction(int id);

		internal static List<GUIControl> drawn = new List<GUIControl>(), building = new List<GUIControl>();
		internal static bool clickTaken;
		internal static string typed;
		internal static Rect? focusedField;
		internal static readonly Stack<(Vector2 offset, Rect clip)> groups = new Stack<(Vector2, Rect)>();
		static Vector2 Offset => groups.Count == 0 ? Vector2.zero : groups.Peek().offset;
		static Rect Clip => groups.Count == 0 ? new Rect(0, 0, Screen.width, Screen.height) : groups.Peek().clip;

		internal static void BeginPass()
		{
			building = new List<GUIControl>();
			groups.Clear();
			clickTaken = false;
			matrix = Matrix4x4.identity;
			GUILayout.BeginPass();
			Event.current = Input.click.HasValue ? new Event { mousePosition = Input.click.Value } : new Event();
		}
		internal static void EndPass()
		{
			drawn = building;
			if (Input.mouseUp) GUIUtility.hotControl = 0;
			if (Input.click.HasValue && !clickTaken && !drawn.Any(c => c.kind == "TextField" && c.rect.Contains(Input.click.Value))) focusedField = null;
			typed = null;
		}
		internal static void Reset() { GUIUtility.hotControl = 0; drawn = new List<GUIControl>(); building = new List<GUIControl>(); focusedField = null; typed = null; groups.Clear(); }

		/// <summary>
		/// GUI.matrix is ignored here, so RotateAroundPivot changes no recorded rect or hit test;
		/// Unity draws and hit-tests through the matrix.
		/// </summary>
		internal static Rect ToScreen(Rect r) { Vector2 o = Offset; return new Rect(r.x + o.x, r.y + o.y, r.width, r.height); }
		static GUIControl Record(string kind, Rect r, string text, Texture image, GUIStyle style)
		{
			var c = new GUIControl { kind = kind, rect = ToScreen(r), text = text ?? string.Empty, image = image?.name, style = style?.name };
			building.Add(c);
			return c;
		}
		static bool Clicked(Rect screenRect)
		{
			if (clickTaken || !Input.click.HasValue) return false;
			Vector2 p = Input.click.Value;
			if (!screenRect.Contains(p) || !Clip.Contains(p)) return false;
			clickTaken = true;
			GUIUtility.hotControl = building.Count;
			return true;
		}

		public static bool Button(Rect r, string text) => Button(r, new GUIContent(text), null);
		public static bool Button(Rect r, string text, GUIStyle style) => Button(r, new GUIContent(text), style);
		public static bool Button(Rect r, Texture image, GUIStyle style) => Button(r, new GUIContent(image, string.Empty), style);
		public static bool Button(Rect r, GUIContent content, GUIStyle style) => Clicked(Record("Button", r, content.text, content.image, style).rect);

		public static void Label(Rect r, string text) => Record("Label", r, text, null, null);
		public static void Label(Rect r, string text, GUIStyle style) => Record("Label", r, text, null, style);
		public static void Label(Rect r, Texture image) => Record("Label", r, null, image, null);
		public static void Box(Rect r, string text) => Record("Box", r, text, null, null);
		public static void Box(Rect r, string text, GUIStyle style) => Record("Box", r, text, null, style);

		public static string TextField(Rect r, string text, int maxLength) => Field(Record("TextField", r, text, null, null), text, maxLength);
		internal static string Field(GUIControl c, string text, int maxLength)
		{
			if (Clicked(c.rect)) focusedField = c.rect;
			if (focusedField.HasValue && focusedField.Value.Equals(c.rect) && typed != null)
			{
				text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				c.text = text;
			}
			return text;
		}

		public static Rect Window(int id, Rect r, WindowFunction func, string title)
		{
			Record("Window", r, title, null, null);
			Rect s = ToScreen(r);
			groups.Push((new Vector2(s.x, s.y), s));
			try { func(id); } finally { groups.Pop(); }
			// Returns the rect exactly as given, since this stub has no window dragging; Unity's
			// returned rect reflects a drag made with GUI.DragWindow.
			return r;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Rect s = ToScreen(position);
			groups.Push((new Vector2(s.x - scrollPosition.x, s.y - scrollPosition.y), s));
			// The scroll position comes back unchanged and viewRect is ignored; Unity returns a
			// new position when the user scrolls.
			return scrollPosition;
		}
		public static void EndScrollView() { if (groups.Count > 0) groups.Pop(); }
	}

	public static class GUILayout
	{
		const float DefaultHeight = 22f, Spacing = 4f;
		static readonly Stack<(float x, float y, float width)> cursors = new Stack<(float, float, float)>();
		static float x, y, areaWidth;

		internal static void BeginPass() { cursors.Clear(); x = 0; y = 0; areaWidth = Screen.width; }

		public static GUILayoutOption Width(float w) => new GUILayoutOption { width = w };
		public static GUILayoutOption Height(float h) => new GUILayoutOption { height = h };

		/// <summary>
		/// Sizes are fixed here: 22 pixels per text line, 4 pixels of spacing, and the full area
		/// width unless Width is given. Unity measures the content with the style.
		/// </summary>
		static Rect Next(string text, GUILayoutOption[] options)
		{
			float w = options.Select(o => o.width).LastOrDefault(v => v.HasValue) ?? areaWidth;
			int lines = string.IsNullOrEmpty(text) ? 1 : text.Split('\n').Length;
			float h = options.Select(o => o.height).LastOrDefault(v => v.HasValue) ?? DefaultHeight * lines;
			var r = new Rect(x, y, w, h);
			y += h + Spacing;
			return r;
		}

		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Button(Next(text, options), text);
		public static void Label(string text, params GUILayoutOption[] options) => GUI.Label(Next(text, options), text);
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Label(Next(text, options), text, style);
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => GUI.TextField(Next(text, options), text, maxLength);

		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options)
		{
			Rect r = Next(null, options);
			GUI.BeginScrollView(r, scroll, r);
			cursors.Push((x, y, areaWidth));
			x = 0; y = 0; areaWidth = r.width;
			return scroll;
		}
		public static void EndScrollView()
		{
			GUI.EndScrollView();
			if (cursors.Count > 0) (x, y, areaWidth) = cursors.Pop();
		}
	}
}
