// Runs the game on the Unity stand-in as a console program: prints the screen as text after each step and
// reads commands from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Boots the game, then runs 0.2 seconds of game time so the start-up frames can load the next
	/// level before the first screen is printed. It reads one command per line until input ends or
	/// "quit" is given, and saves PlayerPrefs on either exit.
	/// </summary>
	public static void Main()
	{
		Boot.Start();
		UnityHost.Run(0.2f);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splits the line into at most two pieces, the command word and the rest with its
			// inner spaces kept. For example, "click New Game" gives "click" and "New Game".
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string rest = words.Length > 1 ? words[1] : string.Empty;
			if (words[0] == "quit") break;
			// Step returns false only for an unknown command or for bad arguments to key, axis or
			// wait. The screen is printed after every command either way.
			if (!Step(words[0], rest)) Console.WriteLine("? commands: click TEXT | click X Y | tap OBJECT | type TEXT | key NAME down|up | axis NAME VALUE | wait SECONDS | quit");
			Print();
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Uses the invariant culture so that "0.5" parses the same whatever the system locale.
	/// </summary>
	static bool Number(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

	static bool Step(string command, string rest)
	{
		string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (command)
		{
			case "click":
				// Two numbers are taken as a screen point. Anything else is taken as a button
				// label: first an exact match on the trimmed text, then a case-insensitive
				// substring match, each in the order the buttons were drawn.
				if (parts.Length == 2 && Number(parts[0], out float x) && Number(parts[1], out float y))
					UnityHost.Click(x, y);
				else
				{
					GUIControl c = UnityHost.Controls.FirstOrDefault(k => k.kind == "Button" && k.text.Trim() == rest)
						?? UnityHost.Controls.FirstOrDefault(k => k.kind == "Button" && k.text.Contains(rest, StringComparison.OrdinalIgnoreCase));
					// Returns true so that no usage line is printed, but no game time passes.
					if (c == null) { Console.WriteLine("no button \"" + rest + "\" on screen"); return true; }
					UnityHost.Click(c.rect.x + c.rect.width / 2, c.rect.y + c.rect.height / 2);
				}
				// A click or tap runs 0.1 seconds of game time so it can take effect. Type, key
				// and axis run a single frame.
				UnityHost.Run(0.1f);
				return true;
			case "tap":
				GameObject target = GameObject.Find(rest);
				if (target == null || !UnityHost.Tap(target)) { Console.WriteLine("nothing named \"" + rest + "\" in view"); return true; }
				UnityHost.Run(0.1f);
				return true;
			case "type":
				UnityHost.Type(rest);
				UnityHost.Frame();
				return true;
			case "key":
				if (parts.Length != 2) return false;
				UnityHost.SetKey(parts[0], parts[1] == "down");
				UnityHost.Frame();
				return true;
			case "axis":
				if (parts.Length != 2 || !Number(parts[1], out float value)) return false;
				UnityHost.SetAxis(parts[0], value);
				UnityHost.Frame();
				return true;
			case "wait":
				// With no argument, wait runs one second of game time.
				float seconds = 1f;
				if (parts.Length == 1 && !Number(parts[0], out seconds)) return false;
				UnityHost.Run(seconds);
				return true;
		}
		return false;
	}

	static void Print()
	{
		Console.WriteLine("=== " + Application.loadedLevelName + " ===");
		// Boxes with blank text are skipped, and GUITexts are listed after the controls.
		foreach (GUIControl c in UnityHost.Controls)
			if (c.kind != "Box" || c.text.Trim().Length > 0) Console.WriteLine("  " + c);
		foreach (GUIText t in UnityHost.GUITextsShown)
			Console.WriteLine("  GUIText \"" + t.text + "\"");
		Console.WriteLine();
	}
}
