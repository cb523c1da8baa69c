// Plain stand-in for the Unity engine (which is not rebuilt here): GUI data (GUIContent, GUIStyle, GUIStyleState, RectOffset, GUISkin, GUIUtility, Event) and GUI enums.
using System;

namespace UnityEngine
{
	public enum FocusType { Native, Keyboard, Passive }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12,
		[Obsolete("Use KeyUp")] keyUp = 5
	}

	public class Event
	{
		public static Event current = new Event(EventType.Layout, KeyCode.None);
		public EventType type;
		public KeyCode keyCode;

		public Event() { }

		internal Event(EventType type, KeyCode keyCode)
		{
			this.type = type;
			this.keyCode = keyCode;
		}

		public void Use() { type = EventType.Used; }

		/// <summary>
		/// controlID is ignored and the event's own type comes back, whereas Unity can report mouse
		/// events as ignored for controls other than the one holding the mouse.
		/// </summary>
		public EventType GetTypeForControl(int controlID) { return type; }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal.background = other.normal.background;
			hover.background = other.hover.background;
			active.background = other.active.background;
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
		}

		internal GUIStyle(string name) { this.name = name; }

		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public override string ToString() { return name; }
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle("box"), button = new GUIStyle("button"), toggle = new GUIStyle("toggle"),
			label = new GUIStyle("label"), textField = new GUIStyle("textfield"), textArea = new GUIStyle("textarea"),
			window = new GUIStyle("window"), horizontalSlider = new GUIStyle("horizontalslider"),
			horizontalSliderThumb = new GUIStyle("horizontalsliderthumb"), verticalSlider = new GUIStyle("verticalslider"),
			verticalSliderThumb = new GUIStyle("verticalsliderthumb"), scrollView = new GUIStyle("scrollview");
		public GUIStyle[] customStyles = new GUIStyle[0];

		// Unknown names give a blank style, as the engine does after its warning.
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle[] builtIn = { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, scrollView };
			foreach (GUIStyle s in builtIn)
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null)
				foreach (GUIStyle s in customStyles)
					if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return new GUIStyle(styleName ?? "");
		}
	}

	public class GUIUtility
	{
		static int lastID;

		/// <summary>
		/// Both arguments are ignored and IDs only ever grow here, whereas Unity restarts its count
		/// each GUI pass so that a control keeps the same ID between Layout and Repaint.
		/// </summary>
		public static int GetControlID(GUIContent contents, FocusType focus) { return ++lastID; }
	}
}
