/*
 * Draws a centred "Multiplayer Games" window while doGUIStuff is set, and ToggleGUI flips that
 * flag. The start buttons close this window and reopen the Splash with flags. The join buttons
 * open the join window with a private flag, enable it and disable the start window. StartWindow
 * does the reverse for the start window. Whenever the rules are not accepted, the window closes
 * itself and reopens the splash on the same frame it draws.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class MultiplayerWindow : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin guiSkin;
    public int windowWidth = 450;
    public int windowHeight = 300;
    private UnityEngine.Rect windowRect = new UnityEngine.Rect(20, 20, 200, 500);
    public int buttonWidth = 140;
    public int buttonVSpace = 2;
    public bool doGUIStuff;
    public StartMultiplayerWindow startWindow;
    public JoinMultiplayerWindow joinWindow;
    public Splash splash;
    public int screenMargin = 30;
	
	public virtual void Start ()
	{
		startWindow = (StartMultiplayerWindow)this.GetComponent(typeof(StartMultiplayerWindow));
		joinWindow = (JoinMultiplayerWindow)this.GetComponent(typeof(JoinMultiplayerWindow));
		// Both sibling windows start disabled, so only this menu shows until a button enables one.
		startWindow.enabled = false;
		joinWindow.enabled = false;
		splash = (Splash)this.GetComponent(typeof(Splash));
		// Integer centring: a 1280x720 screen with a 450x300 window gives x 415 and y 210.
		windowRect = new UnityEngine.Rect((UnityEngine.Screen.width - windowWidth) / 2, (UnityEngine.Screen.height - windowHeight) / 2, windowWidth, windowHeight);
	}
	
	public virtual void ToggleGUI ()
	{
		doGUIStuff = !doGUIStuff;
	}
	
	public virtual void OnGUI ()
	{
		if (doGUIStuff) {
			UnityEngine.GUI.skin = this.guiSkin;
			// ID 9 must match the check in WindowFunction. Storing the returned rect keeps the
			// window where it was dragged.
			windowRect = UnityEngine.GUI.Window(9, windowRect, new UnityEngine.GUI.WindowFunction(this.WindowFunction), "Multiplayer Games");
			// This check runs after drawing, so the window is laid out once before it closes.
			if ((!RulesGUI.IsAccepted)) {
				this.ToggleGUI();
				splash.ToggleGUI(true);
			}
		}
	}
	
	public virtual void WindowFunction (int windowID)
	{
		if ((windowID != 9)) {
			return;
		}
		UnityEngine.GUILayout.Space(30);
		UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.Label("Start New Game", "centered_label", new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.Space(buttonVSpace);
		if (UnityEngine.GUILayout.Button("New Open Game", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(buttonWidth)})) {
			this.ToggleGUI();
			splash.ToggleGUIExtended(true, false, false, true, false, false);
		}
		if (UnityEngine.GUILayout.Button("New Private Game", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(buttonWidth)})) {
			this.ToggleGUI();
			// The open and private start buttons differ only in the last flag passed to
			// ToggleGUIExtended.
			splash.ToggleGUIExtended(true, false, false, true, false, true);
		}
		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.FlexibleSpace();
		UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.Label("Join a Game", "centered_label", new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.Space(buttonVSpace);
		if (UnityEngine.GUILayout.Button("Join Open Game", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(buttonWidth)})) {
			this.joinWindow.Open(false);
			this.startWindow.enabled = false;
			this.joinWindow.enabled = true;
			this.ToggleGUI();
		}
		if (UnityEngine.GUILayout.Button("Join Private Game", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(buttonWidth)})) {
			// Open receives true for a private game and false for an open one. In both cases the
			// start window is then disabled, so only one sub-window is enabled.
			this.joinWindow.Open(true);
			this.startWindow.enabled = false;
			this.joinWindow.enabled = true;
			this.ToggleGUI();
		}
		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.EndHorizontal();
		UnityEngine.GUILayout.Space((buttonVSpace * 2));
		UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
		UnityEngine.GUILayout.FlexibleSpace();
		// Releasing Escape acts like the button. Use consumes the event so that other GUI code in
		// the same pass does not handle it as well.
		if ((UnityEngine.GUILayout.Button("Back to Start Menu", new UnityEngine.GUILayoutOption[0]) || ((RuntimeServices.ToBool((UnityEngine.Event.current.keyCode == UnityEngine.KeyCode.Escape)) && (UnityEngine.Event.current.type == UnityEngine.EventType.KeyUp))))) {
			UnityEngine.Event.current.Use();
			this.ToggleGUI();
			splash.ToggleGUI(true);
		}
		UnityEngine.GUILayout.FlexibleSpace();
		UnityEngine.GUILayout.EndHorizontal();
	}
	
	public virtual void StartWindow (object isPrivate)
	{
		// The private flag passes through untyped to the start window, which is enabled last,
		// after the join window is turned off.
		this.startWindow.Open(isPrivate);
		this.joinWindow.enabled = false;
		this.startWindow.enabled = true;
	}
	
	public virtual void Main ()
	{
	}
}
