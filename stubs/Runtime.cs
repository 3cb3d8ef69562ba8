// Stand-in for Unity's runtime services: Application (level list and loading), Time, Screen, Input (set by the
// host side), PlayerPrefs (kept in one file), Debug, Resources (a registry the host side fills), Gizmos, and the
// iPhone API. iPhoneUtils.isApplicationGenuine stands in for the licence server: it always refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "Loader";
		public static void LoadLevel(string name)
		{
			int index = Engine.LevelIndex(name);
			if (index < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			Engine.pendingLevel = index;
		}
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.levels.Length) { Debug.LogError("Level " + index + " couldn't be loaded."); return; }
			Engine.pendingLevel = index;
		}
		/// <summary>
		/// OpenURL only logs the address here; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		internal static void Reset() { deltaTime = smoothDeltaTime = 0; frameCount = 0; timeScale = 1; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }
		public static DeviceOrientation deviceOrientation { get; internal set; } = DeviceOrientation.LandscapeLeft;
		internal static Touch[] touchList = new Touch[0];
		public static Touch[] touches => touchList;
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int i) => touchList[i];
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> keys = new HashSet<string>(), keysBefore = new HashSet<string>();
		internal static bool mouseDown, mouseHeld, mouseUp;
		internal static Vector2? click;

		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
		public static bool GetKey(string name) => keys.Contains(name);
		public static bool GetKeyDown(string name) => keys.Contains(name) && !keysBefore.Contains(name);
		public static bool GetKeyUp(string name) => !keys.Contains(name) && keysBefore.Contains(name);
		/// <summary>
		/// Only button 0 is tracked, so any other button reads as not pressed, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && (mouseHeld || mouseDown);
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		internal static void BeginFrame()
		{
			mouseUp = mouseHeld && !click.HasValue;
			mouseHeld = false;
			mouseDown = click.HasValue;
			if (click.HasValue) mousePosition = new Vector3(click.Value.x, Screen.height - click.Value.y, 0);
		}
		internal static void EndFrame()
		{
			if (mouseDown) mouseHeld = true;
			mouseDown = false;
			click = null;
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
		}
		internal static void Reset()
		{
			axes.Clear(); keys.Clear(); keysBefore.Clear();
			mouseDown = mouseHeld = mouseUp = false;
			click = null;
			touchList = new Touch[0];
			mousePosition = acceleration = Vector3.zero;
			deviceOrientation = DeviceOrientation.LandscapeLeft;
		}
	}

	public static class PlayerPrefs
	{
		internal static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "SecretIslandAdventure", "PlayerPrefs.txt");
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
						prefs[key] = p[0] == "i" ? int.Parse(value) : p[0] == "f" ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : (object)value;
					}
				return prefs;
			}
		}
		internal static void UseFile(string path) { file = path; prefs = null; }

		public static void SetString(string key, string value) => Prefs[key] = value ?? string.Empty;
		public static void SetInt(string key, int value) => Prefs[key] = value;
		public static void SetFloat(string key, float value) => Prefs[key] = value;
		public static string GetString(string key) => Prefs.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
		public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => Prefs.TryGetValue(key, out object v) && v is float f ? f : 0f;
		public static void DeleteAll() => Prefs.Clear();
		/// <summary>
		/// Prefs reach the file only through Save here; Unity also writes them when the application
		/// quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, Prefs.Select(p =>
				(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
				Uri.EscapeDataString(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Write(message?.ToString() ?? "Null");
		public static void LogError(object message) => Write("Error: " + message);
		static void Write(string line)
		{
			Engine.log.Add(line);
			if (Engine.log.Count > 5000) Engine.log.RemoveRange(0, 1000);
			Console.Error.WriteLine(line);
		}
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
		public static Object[] LoadAll(string path) =>
			assets.Where(a => a.Key == path || a.Key.StartsWith(path + "/")).OrderBy(a => a.Key, StringComparer.Ordinal).Select(a => a.Value).ToArray();
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public enum iPhoneMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum iPhoneMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class iPhoneUtils
	{
		public static bool isApplicationGenuineAvailable => true;
		// The licence server's answer: this stand-in always refuses.
		public static bool isApplicationGenuine => false;
		/// <summary>
		/// PlayMovie only logs the path; Unity plays the movie full screen.
		/// </summary>
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode) => Debug.Log("PlayMovie: " + path);
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken { get; set; } = true;
	}
}
