// Part of the plain stand-in of the Unity engine: Input reads what the host feeds (keys held, axes,
// joystick names); GetKeyDown and GetKeyUp are the edges between two frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>();
		internal static string[] joysticks = new string[0];

		internal static void Reset()
		{
			held.Clear(); now.Clear(); before.Clear(); axes.Clear(); buttons.Clear();
			joysticks = new string[0];
			buttons["Fire1"] = new[] { KeyCode.LeftControl, KeyCode.Mouse0, KeyCode.JoystickButton0 };
			buttons["Fire2"] = new[] { KeyCode.LeftAlt, KeyCode.Mouse1, KeyCode.JoystickButton1 };
			buttons["Fire3"] = new[] { KeyCode.LeftShift, KeyCode.Mouse2, KeyCode.JoystickButton2 };
			buttons["Jump"] = new[] { KeyCode.Space, KeyCode.JoystickButton3 };
			buttons["Submit"] = new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0 };
			buttons["Cancel"] = new[] { KeyCode.Escape, KeyCode.JoystickButton1 };
		}

		static Input() { Reset(); }

		internal static void BeginFrame()
		{
			before = now;
			now = new HashSet<KeyCode>(held);
		}

		static bool In(HashSet<KeyCode> set, KeyCode key)
		{
			if (set.Contains(key)) return true;
			// JoystickButtonN is button N of any joystick.
			int button = key - KeyCode.JoystickButton0;
			if (button < 0 || button >= 20) return false;
			for (int j = 1; j <= 8; j++) if (set.Contains(KeyCode.JoystickButton0 + 20 * j + button)) return true;
			return false;
		}

		public static bool GetKey(KeyCode key) { return In(now, key); }
		public static bool GetKeyDown(KeyCode key) { return In(now, key) && !In(before, key); }
		public static bool GetKeyUp(KeyCode key) { return !In(now, key) && In(before, key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

		static KeyCode KeyFromName(string name)
		{
			name = name.ToLowerInvariant();
			if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z') return KeyCode.A + (name[0] - 'a');
			if (name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
			switch (name)
			{
				case "space": return KeyCode.Space;
				case "return": case "enter": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
			}
			throw new System.ArgumentException("Input Key named: " + name + " is unknown");
		}

		/// <summary>
		/// GetAxis gives the raw value in this stub, with no smoothing, unlike Unity, which eases
		/// the value toward the input over time by the axis sensitivity and gravity.
		/// </summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

		public static float GetAxisRaw(string axisName)
		{
			if (axes.TryGetValue(axisName, out var value)) return value;
			if (axisName == "Horizontal") return Dir(KeyCode.RightArrow, KeyCode.D) - Dir(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical") return Dir(KeyCode.UpArrow, KeyCode.W) - Dir(KeyCode.DownArrow, KeyCode.S);
			// An axis name that was neither fed nor is Horizontal or Vertical gives 0 in this
			// stub, unlike Unity, which throws ArgumentException for an axis that is not set up.
			return 0f;
		}

		static float Dir(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

		/// <summary>
		/// A button name missing from buttons gives false in this stub, unlike Unity, which throws
		/// ArgumentException for a button that is not set up.
		/// </summary>
		static bool Button(string name, System.Func<KeyCode, bool> test) { return buttons.TryGetValue(name, out var keys) && keys.Any(test); }
		public static bool GetButton(string buttonName) { return Button(buttonName, GetKey); }
		public static bool GetButtonDown(string buttonName) { return Button(buttonName, GetKeyDown); }
		public static bool GetButtonUp(string buttonName) { return Button(buttonName, GetKeyUp); }
	}
}
