// Plain stand-in for the Unity engine (which is not rebuilt here): GUI and GUILayout as an immediate-mode recorder (see UnityEngine.StandIn.GuiRecorder).
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin currentSkin;
		internal static GUISkin defaultSkin;
		public static bool enabled = true;
		public static bool changed;
		public static Color color = Color.white;
		public static string tooltip = "";

		public static GUISkin skin
		{
			get { return currentSkin ? currentSkin : (defaultSkin ? defaultSkin : (defaultSkin = new GUISkin())); }
			set { currentSkin = value; }
		}

		internal static void Reset()
		{
			currentSkin = null;
			GuiRecorder.window = -1;
			enabled = true;
			changed = false;
			color = Color.white;
			tooltip = "";
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, null); }

		// As in the engine, a window's function runs after the OnGUI that asked for it has returned.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			GuiRecorder.windows.Add(delegate
			{
				GuiRecorder.Add("window #" + id + " \"" + text + "\"", false);
				GuiRecorder.Push(clientRect, true);
				GuiRecorder.drawn[id] = clientRect;
				GuiRecorder.window = id;
				func(id);
				GuiRecorder.Pop();
			});
			// clientRect comes back unchanged and the style is ignored, whereas Unity returns the
			// rect as moved by any GUI.DragWindow inside the window and draws the window with the
			// style.
			return clientRect;
		}

		public static void BringWindowToFront(int windowID) { GuiRecorder.front = windowID; }
		/// <summary>
		/// FocusWindow does nothing in this stub, unlike Unity, which gives the window keyboard
		/// focus.
		/// </summary>
		public static void FocusWindow(int windowID) { }
		public static void SetNextControlName(string name) { GuiRecorder.nextName = name; }
		public static void FocusControl(string name) { GuiRecorder.focused = name; }

		public static void BeginGroup(Rect position) { GuiRecorder.Push(position, false); }
		public static void EndGroup() { GuiRecorder.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			GuiRecorder.Add("scrollview", false);
			GuiRecorder.Push(new Rect(position.x - scrollPosition.x, position.y - scrollPosition.y, position.width, position.height), true);
			// The scroll position is returned as given and viewRect is ignored, unlike Unity,
			// which returns the position as moved by the scrollbars or mouse wheel.
			return scrollPosition;
		}

		public static void EndScrollView() { GuiRecorder.Pop(); }

		public static void Label(Rect position, string text) { GuiRecorder.Hover(position, null); GuiRecorder.Add("label: " + text, false); }
		public static void Box(Rect position, string text) { Box(position, new GUIContent(text)); }
		/// <summary>
		/// The style argument is dropped in this stub; Unity draws the box with it.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text)); }
		public static void Box(Rect position, GUIContent content) { GuiRecorder.Hover(position, content); GuiRecorder.Add("box: " + content.text, false); }
		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text)); }
		public static bool Button(Rect position, GUIContent content) { GuiRecorder.Hover(position, content); return GuiRecorder.Press("button", content.text); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true); }
		/// <summary>
		/// Nothing is drawn and scaleMode and alphaBlend are ignored; only the texture's name is
		/// recorded, where Unity draws the image scaled by the mode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { GuiRecorder.Add("texture: " + GuiRecorder.Name(image), false); }

		/// <summary>
		/// The position is ignored, so the mouse never moves this slider; only a value fed through
		/// GuiRecorder.Slide changes it, unlike Unity, where dragging the thumb does.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return GuiRecorder.Slider(value, leftValue, rightValue); }
		public static string TextField(Rect position, string text) { return GuiRecorder.Field("field", text, -1); }
		public static string TextField(Rect position, string text, int maxLength) { return GuiRecorder.Field("field", text, maxLength); }
		public static string TextArea(Rect position, string text) { return GuiRecorder.Field("textarea", text, -1); }
	}

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();

		/// <summary>
		/// Every size option returns this one shared object and drops its argument, unlike Unity,
		/// where each call makes an option holding its value, so widths and heights have no effect
		/// here.
		/// </summary>
		public static GUILayoutOption Width(float width) { return option; }
		public static GUILayoutOption Height(float height) { return option; }
		public static GUILayoutOption MinHeight(float minHeight) { return option; }
		public static GUILayoutOption MaxHeight(float maxHeight) { return option; }
		public static GUILayoutOption ExpandHeight(bool expand) { return option; }

		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, "", null); }

		public static void BeginArea(Rect screenRect, string text, GUIStyle style)
		{
			bool titled = !string.IsNullOrEmpty(text);
			if (titled) GuiRecorder.Add("area \"" + text + "\"", false);
			GuiRecorder.Push(screenRect, titled);
		}

		public static void EndArea() { GuiRecorder.Pop(); }
		/// <summary>
		/// Horizontal and vertical groups, FlexibleSpace and Space have empty bodies in this stub,
		/// while Unity arranges the controls between them.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			GuiRecorder.Add("scrollview", false);
			// An empty rect is pushed, so the view adds no offset, and the scroll position comes
			// back as given, unlike Unity, which returns it as moved by scrolling.
			GuiRecorder.Push(new Rect(), true);
			return scrollPosition;
		}

		public static void EndScrollView() { GuiRecorder.Pop(); }

		public static void Label(string text, params GUILayoutOption[] options) { GuiRecorder.Add("label: " + text, false); }
		/// <summary>
		/// The style is dropped here; Unity draws the label with it.
		/// </summary>
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(text); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GuiRecorder.Add("box: " + text, false); }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) { GuiRecorder.Add("box: (texture " + GuiRecorder.Name(image) + ")", false); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GuiRecorder.Press("button", text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GuiRecorder.Press("button", text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GuiRecorder.Press("button", content.text); }
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GuiRecorder.Press("repeatbutton", text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GuiRecorder.Toggle(value, text); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GuiRecorder.Toggle(value, text); }
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GuiRecorder.Choice("toolbar", selected, texts); }
		public static int Toolbar(int selected, Texture[] images, GUIStyle style, params GUILayoutOption[] options)
		{
			string[] names = new string[images.Length];
			for (int i = 0; i < names.Length; i++) names[i] = GuiRecorder.Name(images[i]);
			return GuiRecorder.Choice("toolbar", selected, names);
		}

		/// <summary>
		/// xCount is ignored, so the grid is recorded as a single line, while Unity wraps the
		/// choices into rows of xCount.
		/// </summary>
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GuiRecorder.Choice("grid", selected, texts); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GuiRecorder.Field("field", text, maxLength); }
		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GuiRecorder.Field("field", text, maxLength); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GuiRecorder.Slider(value, leftValue, rightValue); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return GuiRecorder.Slider(value, leftValue, rightValue); }
		public static float VerticalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GuiRecorder.Slider(value, leftValue, rightValue); }
	}
}

namespace UnityEngine.StandIn
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Reflection;

	// Runs every OnGUI once a frame and records what it draws; the player's click/type/slide commands are fed in here.
	public static class GuiRecorder
	{
		public static List<string> LastScreen = new List<string>();
		public static bool LastClickTaken, LastTypeTaken, LastSlideTaken;
		internal static string nextName, focused;
		internal static readonly List<Action> windows = new List<Action>();
		// The window brought to front takes the mouse where it covers other windows and controls (its place as last drawn).
		internal static int window = -1, front = -1;
		internal static Dictionary<int, Rect> drawn = new Dictionary<int, Rect>();
		static Dictionary<int, Rect> lastDrawn = new Dictionary<int, Rect>();
		static Rect placed;
		static bool hasPlace;
		static string click, typed;
		static int typeN, slideN, fields, sliders, focusedField;
		static float slideValue;
		static bool slidePending;
		static List<string> lines = new List<string>();
		struct Frame { public string indent; public float x, y, w, h; }
		static Frame top;
		static readonly Stack<Frame> frames = new Stack<Frame>();
		static readonly Dictionary<Type, bool> hasOnGUI = new Dictionary<Type, bool>();

		public static void Click(string text) { click = text; LastClickTaken = false; }
		public static void Type(string text) { Type(0, text); }
		public static void Type(int n, string text) { typed = text; typeN = n; LastTypeTaken = false; }
		public static void Slide(int n, float value) { slideN = n; slideValue = value; slidePending = true; LastSlideTaken = false; }

		public static void RunOnGUI()
		{
			// Input events come first, as in the engine; the Repaint pass after them is what the screen shows.
			if (click != null || typed != null || slidePending)
			{
				if (typeN == 0) typeN = focusedField > 0 ? focusedField : 1;
				Pass(click != null ? EventType.MouseUp : typed != null ? EventType.KeyDown : EventType.MouseDrag, KeyCode.None);
				click = typed = null;
				slidePending = false;
			}
			KeyCode key = InputFeed.PendingKeyDown;
			if (key != KeyCode.None) { InputFeed.PendingKeyDown = KeyCode.None; Pass(EventType.KeyDown, key); }
			key = InputFeed.PendingKeyUp;
			if (key != KeyCode.None) { InputFeed.PendingKeyUp = KeyCode.None; Pass(EventType.KeyUp, key); }
			focusedField = 0;
			Pass(EventType.Repaint, KeyCode.None);
			foreach (GameObject go in Engine.SceneObjects())
				foreach (Component c in go.transform.GetComponents(typeof(GUIElement)))
				{
					GUIElement e = (GUIElement)c;
					if (!e.Shown()) continue;
					GUITexture t = e as GUITexture;
					GUIText g = e as GUIText;
					if (t != null) lines.Add("guitexture " + go.name + ": " + Name(t.texture) + " " + t.GetScreenRect());
					else if (g != null) lines.Add("guitext " + go.name + ": " + Escape(g.text));
				}
			LastScreen = lines;
		}

		static void Pass(EventType type, KeyCode key)
		{
			lines = new List<string>();
			fields = sliders = 0;
			lastDrawn = drawn;
			drawn = new Dictionary<int, Rect>();
			foreach (MonoBehaviour b in Engine.Behaviours())
			{
				if (!b || !b.enabled || !b.gameObject.active) continue;
				Type t = b.GetType();
				bool has;
				if (!hasOnGUI.TryGetValue(t, out has))
					hasOnGUI[t] = has = t.GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null;
				if (!has) continue;
				Event.current = new Event(type, key);
				GUI.Reset();
				top = new Frame();
				frames.Clear();
				nextName = null;
				windows.Clear();
				Engine.CallMessage(b, "OnGUI", new object[0]);
				for (int i = 0; i < windows.Count; i++)
				{
					GUI.enabled = true;
					top = new Frame();
					try { windows[i](); }
					catch (Exception e) { Engine.Report(b, "OnGUI", e); }
				}
			}
			Event.current = new Event(EventType.Layout, KeyCode.None);
		}

		internal static string Name(UnityEngine.Object o) { return o ? o.name : "none"; }
		static string Escape(string s) { return s == null ? "" : s.Replace("\n", "\\n"); }
		static string Number(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }

		internal static void Add(string text, bool control)
		{
			nextName = null;
			hasPlace = false;
			lines.Add(top.indent + Escape(text) + (control && !GUI.enabled ? " [disabled]" : ""));
		}

		internal static void Push(Rect r, bool indent)
		{
			frames.Push(top);
			top.x += r.x;
			top.y += r.y;
			if (r.width > 0) { top.w = r.width; top.h = r.height; }
			if (indent) top.indent += "  ";
		}

		internal static void Pop() { if (frames.Count > 0) top = frames.Pop(); }

		// GUI.tooltip follows the last drawn control under the mouse (screen y flipped to GUI y).
		internal static void Hover(Rect r, GUIContent content)
		{
			Vector3 m = Input.mousePosition;
			float x = m.x - top.x, y = Screen.height - m.y - top.y;
			placed = new Rect(top.x + r.x, top.y + r.y, r.width, r.height);
			hasPlace = true;
			if (x >= r.x && x < r.x + r.width && y >= r.y && y < r.y + r.height) GUI.tooltip = content == null ? "" : content.tooltip;
		}

		static bool Takes(string text)
		{
			if (click == null || !GUI.enabled || click != text || Covered()) return false;
			click = null;
			LastClickTaken = GUI.changed = true;
			return true;
		}

		// A control lies under the front window when its place (its own rect, or else its window's or area's) is inside it.
		static bool Covered()
		{
			Rect f, at = hasPlace ? placed : new Rect(top.x, top.y, top.w, top.h);
			if (window == front || at.width <= 0 || !lastDrawn.TryGetValue(front, out f)) return false;
			return at.x >= f.x && at.y >= f.y && at.x + at.width <= f.x + f.width && at.y + at.height <= f.y + f.height;
		}

		internal static bool Press(string kind, string text)
		{
			bool hit = Takes(text);
			Add(kind + ": " + text, true);
			return hit;
		}

		internal static bool Toggle(bool value, string text)
		{
			if (Takes(text)) value = !value;
			Add("toggle [" + (value ? "x" : " ") + "] " + text, true);
			return value;
		}

		internal static int Choice(string kind, int selected, string[] texts)
		{
			string s = kind + ":";
			for (int i = 0; i < texts.Length; i++)
				if (Takes(texts[i])) selected = i;
			for (int i = 0; i < texts.Length; i++) s += i == selected ? " [" + texts[i] + "]" : " " + texts[i];
			Add(s, true);
			return selected;
		}

		internal static string Field(string kind, string text, int maxLength)
		{
			string name = nextName;
			fields++;
			if (name != null && name == focused) focusedField = fields;
			if (text == null) text = "";
			if (typed != null && typeN == fields && GUI.enabled)
			{
				string t = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				typed = null;
				LastTypeTaken = true;
				if (t != text) { text = t; GUI.changed = true; }
			}
			Add(kind + " #" + fields + (name != null ? " (" + name + ")" : "") + ": \"" + text + "\"", true);
			return text;
		}

		internal static float Slider(float value, float left, float right)
		{
			sliders++;
			if (slidePending && slideN == sliders && GUI.enabled)
			{
				slidePending = false;
				LastSlideTaken = true;
				float v = Mathf.Clamp(slideValue, Math.Min(left, right), Math.Max(left, right));
				if (v != value) { value = v; GUI.changed = true; }
			}
			Add("slider #" + sliders + ": " + Number(value) + " (" + Number(left) + ".." + Number(right) + ")", true);
			return value;
		}
	}
}
