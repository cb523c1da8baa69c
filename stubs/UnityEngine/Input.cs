// Plain stand-in for the Unity engine (which is not rebuilt here): Input, KeyCode and the player's input feed.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return InputFeed.mouse; } }

		/// <summary>
		/// GetAxis returns the held value at once with no smoothing, so it equals GetAxisRaw here;
		/// Unity's GetAxis eases keyboard axes toward the target. An axis or button name with
		/// nothing held reads as 0 or released, where Unity throws an ArgumentException for names
		/// its input manager doesn't define.
		/// </summary>
		public static float GetAxis(string axisName) { return InputFeed.Value(axisName); }
		public static float GetAxisRaw(string axisName) { return InputFeed.Value(axisName); }
		public static bool GetButton(string buttonName) { return InputFeed.Value(buttonName) != 0f; }
		public static bool GetButtonDown(string buttonName) { return InputFeed.Edge(buttonName, true); }
		public static bool GetButtonUp(string buttonName) { return InputFeed.Edge(buttonName, false); }
		/// <summary>
		/// A name that isn't a key name is read as a button name here, where Unity's GetKey throws
		/// an ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKey(string name) { return GetButton(InputFeed.Name(name)); }
		public static bool GetKeyDown(string name) { return GetButtonDown(InputFeed.Name(name)); }
		public static bool GetKeyUp(string name) { return GetButtonUp(InputFeed.Name(name)); }
		public static bool GetKey(KeyCode key) { return GetButton(InputFeed.Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown(InputFeed.Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return GetButtonUp(InputFeed.Name(key)); }
		public static bool GetMouseButton(int button) { return GetButton("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return GetButtonDown("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return GetButtonUp("mouse " + button); }
		// All input reads as released for the rest of this frame.
		public static void ResetInputAxes() { InputFeed.reset = true; }
	}
}

namespace UnityEngine.StandIn
{
	// What the player's commands press: keys by Unity's key names, buttons and axes by input-manager names.
	public static class InputFeed
	{
		class Control { public float value; public int frames; public bool was; }

		static readonly Dictionary<string, Control> controls = new Dictionary<string, Control>();
		static readonly Dictionary<string, KeyCode> codes = new Dictionary<string, KeyCode>();
		static readonly Dictionary<KeyCode, string> names = new Dictionary<KeyCode, string>();
		internal static Vector3 mouse;
		internal static bool reset;

		public static KeyCode PendingKeyDown = KeyCode.None;
		public static KeyCode PendingKeyUp = KeyCode.None;

		static InputFeed()
		{
			string[] special = { "Backspace", "backspace", "Tab", "tab", "Return", "return", "Escape", "escape", "Space", "space",
				"Comma", ",", "Minus", "-", "Period", ".", "Slash", "/", "Delete", "delete", "KeypadPeriod", "[.]", "KeypadEnter", "enter",
				"UpArrow", "up", "DownArrow", "down", "RightArrow", "right", "LeftArrow", "left",
				"RightShift", "right shift", "LeftShift", "left shift", "RightControl", "right ctrl", "LeftControl", "left ctrl",
				"RightAlt", "right alt", "LeftAlt", "left alt" };
			for (int i = 0; i < special.Length; i += 2)
				Add((KeyCode)Enum.Parse(typeof(KeyCode), special[i]), special[i + 1]);
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
			{
				string n = k.ToString();
				if (n.Length == 1) Add(k, n.ToLowerInvariant());
				else if (n.StartsWith("Alpha")) Add(k, n.Substring(5));
				else if (n.StartsWith("Keypad") && char.IsDigit(n[6])) Add(k, "[" + n.Substring(6) + "]");
				else if (n[0] == 'F' && char.IsDigit(n[1])) Add(k, n.ToLowerInvariant());
				else if (n.StartsWith("Mouse")) Add(k, "mouse " + n.Substring(5));
			}
		}

		static void Add(KeyCode k, string name) { codes[name] = k; names[k] = name; }

		// A key name in any case becomes Unity's lower-case name; anything else stays a button name.
		internal static string Name(string name)
		{
			string low = name == null ? null : name.ToLowerInvariant();
			return low != null && codes.ContainsKey(low) ? low : name;
		}

		internal static string Name(KeyCode key)
		{
			string n;
			return names.TryGetValue(key, out n) ? n : key.ToString();
		}

		static bool On(Control c) { return c.frames > 0 && c.value != 0f; }

		internal static float Value(string name)
		{
			Control c;
			return !reset && name != null && controls.TryGetValue(name, out c) && On(c) ? c.value : 0f;
		}

		internal static bool Edge(string name, bool down)
		{
			Control c;
			if (reset || name == null || !controls.TryGetValue(name, out c)) return false;
			return down ? On(c) && !c.was : !On(c) && c.was;
		}

		static Control Get(string name)
		{
			Control c;
			if (!controls.TryGetValue(name, out c)) controls[name] = c = new Control();
			return c;
		}

		/// Holds an axis, button or key at value for the next frames frames.
		public static void Hold(string axisOrButton, float value, int frames)
		{
			Control c = Get(Name(axisOrButton));
			c.value = value;
			c.frames = frames;
		}

		/// Presses a key (or a button of that name) for one frame, and queues its key events for the GUI.
		public static void Key(string name)
		{
			name = Name(name);
			Hold(name, 1f, 1);
			controls[name].was = false;
			KeyCode k;
			if (codes.TryGetValue(name, out k))
			{
				PendingKeyDown = k;
				PendingKeyUp = k;
			}
		}

		public static void Mouse(float x, float y) { mouse = new Vector3(x, y, 0f); }

		public static void EndFrame()
		{
			reset = false;
			List<string> gone = new List<string>();
			foreach (KeyValuePair<string, Control> p in controls)
			{
				Control c = p.Value;
				c.was = On(c);
				if (c.frames > 0) c.frames--;
				if (!c.was && c.frames == 0) gone.Add(p.Key);
			}
			foreach (string n in gone) controls.Remove(n);
		}
	}
}
