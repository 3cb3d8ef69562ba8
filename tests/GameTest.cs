using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game through the host's boot code for each test, on a fresh prefs file and fresh script statics.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A snapshot of every writable static field in the game assembly, taken once. Constants,
	/// readonly fields and names containing '&lt;' are left out.
	/// </summary>
	static readonly List<(FieldInfo field, object value)> initialStatics = typeof(OverController).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<"))
		.Select(f => (f, f.GetValue(null))).ToList();

	/// <summary>
	/// Each test instance gets its own temp prefs file, and Dispose deletes it.
	/// </summary>
	protected readonly string prefsFile = Path.GetTempFileName();
	protected OverController overController;
	protected OvercontrollerGUI menu;

	protected GameTest()
	{
		Console.SetError(TextWriter.Null);
		foreach (var (field, value) in initialStatics)
			field.SetValue(null, value is IList list && !(value is Array) ? Activator.CreateInstance(list.GetType()) : value);
		// The prefs file is set before Boot so the boot code reads the fresh file.
		UnityHost.UsePrefsFile(prefsFile);
		overController = Boot.Start();
		menu = overController.GetComponent<OvercontrollerGUI>();
		Scenes.MainMenu();
		Frames(3);
	}

	public void Dispose() => File.Delete(prefsFile);

	protected static void Frames(int n) { for (int i = 0; i < n; i++) UnityHost.Frame(); }
	protected static void Seconds(float s) => UnityHost.Run(s);

	/// <summary>
	/// Gives the first drawn control whose trimmed text matches, or null when there is none.
	/// </summary>
	protected static GUIControl Control(string text) => UnityHost.Controls.FirstOrDefault(c => c.text.Trim() == text);
	protected static bool Shows(string text) => Control(text) != null;

	// Clicks the centre of the button drawn with this text, then lets the click's frame and the next run.
	protected static void Click(string text)
	{
		GUIControl c = Control(text);
		// On failure, the message lists every control text on screen.
		Assert.True(c != null, "no control \"" + text + "\" on screen: " + string.Join(" | ", UnityHost.Controls.Select(k => k.text)));
		ClickAt(c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2);
	}
	/// <summary>
	/// Clicks one unit inside the top-left corner of the first TextField.
	/// </summary>
	protected static void ClickField() { GUIControl f = UnityHost.Controls.First(c => c.kind == "TextField"); ClickAt(f.rect.x + 1, f.rect.y + 1); }
	protected static void ClickAt(float x, float y) { UnityHost.Click(x, y); Frames(2); }

	// The profile list, as the main menu's profile button opens it, and a click on one profile.
	protected void OpenProfile(string label)
	{
		menu.menuMode = 6;
		Frames(1);
		Click(label);
	}

	/// <summary>
	/// The message holds only the first two errors.
	/// </summary>
	protected static void NoScriptErrors() => Assert.True(UnityHost.Errors.Count == 0, string.Join("\n", UnityHost.Errors.Take(2)));

	protected static void Tap(GameObject target) { Assert.True(UnityHost.Tap(target), target.name + " is not in view"); Frames(2); }
}

// Scene content the tests build for the levels they use, as those scenes would hold it.
public static class Scenes
{
	public static void MainMenu() => UnityHost.SetLevelContent("MainMenu", () => new GameObject("DummyLight", typeof(Light)).GetComponent<Light>().enabled = false);

	// An island level: the Start spawn above a wide ground collider and a terrain.
	public static void Island(string level, System.Action extra = null) => UnityHost.SetLevelContent(level, () =>
	{
		new GameObject("Start").transform.position = new Vector3(0, 1, 0);
		var ground = new GameObject("Terrain", typeof(BoxCollider), typeof(MeshRenderer));
		// The ground's top is at y = 0, 200 by 200 across, so Start stands 1 above it.
		ground.GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		ground.transform.position = new Vector3(0, -0.5f, 0);
		extra?.Invoke();
	});
}
