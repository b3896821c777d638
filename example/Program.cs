// The start: registers the scenes, loads the title and runs frames, feeding the keys read from a file
// (or standard input) and printing the game's log.
//
// Input: one event a line, "<seconds> <key> [down|up]"; a key alone is tapped (held 0.1 s).
// Keys are Unity KeyCode names (Z, X, C, S, Return, Escape, UpArrow...); Up, Down, Left and Right
// stand for the arrows. "<seconds> end" stops the run there; otherwise it stops 2 s after the last
// event. Blank lines and lines starting with # are skipped. A line "scene <name>" starts at that
// scene instead of the title; a line "joystick <name>" plugs in a joystick of that name (one line
// each, in Unity's order); "<seconds> axis <name> <value>" moves an input axis (e.g. Joystick1Axis2).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace APB.Example
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var text = args.Length > 0 ? File.ReadAllText(args[0]) : Console.In.ReadToEnd();
			Run(text);
			return Host.Exceptions.Count == 0 ? 0 : 1;
		}

		/// <summary>Plays a script of timed key presses from the title screen (or the scene it names).</summary>
		public static void Run(string script)
		{
			var joysticks = new List<string>();
			var events = Parse(script, out float end, out string scene, joysticks);
			Host.Reset();
			Host.SetJoysticks(joysticks.ToArray());
			Scenes.Register();
			Host.LoadScene(scene);
			// Unscaled: the clock of the input runs on while the game is paused.
			while (Time.unscaledTime < end)
			{
				foreach (var e in events.Where(e => e.time <= Time.unscaledTime + 1e-4f).ToList())
				{
					events.Remove(e);
					if (e.axis != null) Host.SetAxis(e.axis, e.value);
					else if (e.down) Host.Press(e.key); else Host.Release(e.key);
				}
				Host.Step();
				Scenes.PrintScreen();
			}
		}

		struct KeyEvent { public float time; public KeyCode key; public bool down; public string axis; public float value; }

		static List<KeyEvent> Parse(string script, out float end, out string scene, List<string> joysticks)
		{
			var events = new List<KeyEvent>();
			end = -1;
			scene = "TitleScene";
			foreach (var raw in script.Split('\n'))
			{
				var line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts[0] == "scene") { scene = parts[1]; continue; }
				if (parts[0] == "joystick") { joysticks.Add(line.Substring(8).Trim()); continue; }
				float t = float.Parse(parts[0], CultureInfo.InvariantCulture);
				if (parts[1] == "end") { end = t; continue; }
				if (parts[1] == "axis") { events.Add(new KeyEvent { time = t, axis = parts[2], value = float.Parse(parts[3], CultureInfo.InvariantCulture) }); continue; }
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), Alias(parts[1]), true);
				string how = parts.Length > 2 ? parts[2] : "tap";
				if (how != "up") events.Add(new KeyEvent { time = t, key = key, down = true });
				if (how == "tap") events.Add(new KeyEvent { time = t + 0.1f, key = key, down = false });
				if (how == "up") events.Add(new KeyEvent { time = t, key = key, down = false });
			}
			if (end < 0) end = (events.Count == 0 ? 0 : events.Max(e => e.time)) + 2f;
			return events.OrderBy(e => e.time).ToList();
		}

		static string Alias(string key)
		{
			switch (key.ToLowerInvariant())
			{
				case "up": case "down": case "left": case "right": return key + "Arrow";
				default: return key;
			}
		}
	}
}
