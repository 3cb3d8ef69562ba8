// The host side of the engine stand-in: the calls that Unity makes itself (level list, frames, clicks, typing,
// input, prefabs, resources, level content, reset). Scripts never call these; the host program and tests do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class UnityHost
	{
		public static void SetLevels(IEnumerable<string> names) => Engine.levels = names.ToArray();
		public static void LoadLevelList(string path) => SetLevels(File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0));

		// Clears the world, the input, the GUI, the resources and level content, for the next run or test.
		public static void Reset() { Engine.Reset(); Physics.Reset(); }
		public static void UsePrefsFile(string path) => PlayerPrefs.UseFile(path);

		public static void Frame(float deltaTime = 1f / 30f) => Engine.Frame(deltaTime);
		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Engine.Frame(deltaTime);
		}

		// A click (or tap) at a GUI point (y down from the top), offered to the next OnGUI pass and Input.
		public static void Click(float x, float y) => Input.click = new Vector2(x, y);
		// Text typed into the focused TextField on the next pass.
		public static void Type(string text) => GUI.typed = text;
		// A click where the main camera sees the object; false when it is not in view.
		public static bool Tap(GameObject target)
		{
			Camera cam = Camera.main;
			if (cam == null) return false;
			Collider c = target.GetComponent<Collider>();
			Vector3 p = cam.WorldToScreenPoint(c != null ? c.bounds.center : target.transform.position);
			if (p.z <= 0) return false;
			Click(p.x, Screen.height - p.y);
			return true;
		}

		public static void SetAxis(string name, float value) => Input.axes[name] = value;
		public static void SetKey(string name, bool down) { if (down) Input.keys.Add(name); else Input.keys.Remove(name); }
		public static void SetTouches(params Touch[] touches) => Input.touchList = touches;

		// Builds a GameObject as a prefab asset: in no scene, never updated, found by no Find, kept across loads.
		public static GameObject Prefab(Func<GameObject> build)
		{
			Engine.buildingPrefab = true;
			try { return build(); }
			finally { Engine.buildingPrefab = false; }
		}
		public static void AddResource(string path, Object asset) { Resources.assets[path] = asset; if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path); }
		// Code that builds what a level's scene would hold, run when that level loads.
		public static void SetLevelContent(string level, Action build) => Engine.levelContent[level] = build;

		public static IReadOnlyList<GUIControl> Controls => GUI.drawn;
		public static IEnumerable<GUIText> GUITextsShown =>
			Engine.InScene<GUIText>().Where(t => t.enabled).ToList();
		public static IReadOnlyList<string> Log => Engine.log;
		public static IReadOnlyList<Exception> Errors => Engine.errors;
	}
}
