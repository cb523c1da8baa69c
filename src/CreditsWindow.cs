/*
 * Shows a scrollable credits window over the options menu. Start centres it and disables the
 * component, so OnGUI draws nothing until other code enables it. While drawn, it marks the menu's
 * childOpen, and Done or Return clears that flag and disables it again.
 */
using UnityEngine;

public class CreditsWindow : MonoBehaviour {

	public GUISkin guiSkin;
	public TextAsset creditRoll;
	
	public int windowWidth = 200;
	public int windowHeight = 225;
	private Rect windowRect = new Rect(20,20,200,500);
    public int buttonHeight = 26;
    public int buttonVSpace= 7;
	public bool doGUIStuff;
	public OptionsMenu mainMenu;
	
	private Vector2 scrollPosition = Vector2.zero;
	
	public void Start() {
		mainMenu = GetComponent(typeof(OptionsMenu)) as OptionsMenu;
		// With the default 200x225 size on a 1024x768 screen, integer division gives a top-left
		// corner of (412, 271).
		windowRect = new Rect((Screen.width - windowWidth) / 2, (Screen.height - windowHeight) /2, windowWidth, windowHeight);
		
		enabled = false;
	}
	
	public void OnGUI() {
		GUI.skin = guiSkin;
		
		windowRect = GUI.Window(2, windowRect, WindowFunction, "WolfQuest Credits");
		// Focus and ordering are forced every frame, so window 2 stays above the menu's window
		// while it is open.
		GUI.FocusWindow(2);
		GUI.BringWindowToFront(2);
		mainMenu.childOpen = true;
	}
	
	public void WindowFunction(int windowID) {
		if (windowID != 2) return;
		
		GUILayout.Space(30);
		// SCROLLING TEXT VIEW
		scrollPosition = GUILayout.BeginScrollView (scrollPosition);

			GUILayout.Label(creditRoll.text, "small_text");
		
		GUILayout.EndScrollView();
		
		
		// DONE BUTTON
		
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Done", GUILayout.Width(60)) || Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyUp) {
			// Uses up the click or key so nothing else in this pass reacts to it. Because this
			// code runs only while enabled, the toggle always turns the component off.
			Event.current.Use();
			enabled = !enabled;
			mainMenu.childOpen = false;
			GUI.FocusWindow(0);
			GUI.BringWindowToFront(0);
		}
		
		 
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
			
	
	} //end of Window
} //end of CreditsWindow
