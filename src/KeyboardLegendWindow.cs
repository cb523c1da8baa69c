using UnityEngine;
using System.Collections;

[System.Serializable]
public class KeyboardLegendWindow : MonoBehaviour {
	// public variables
	public GUISkin guiSkin; // reference to skin file with most elements already defined
	public int screenBorder = 10; // distance of window to edge of screen
	Rect windowRect = new Rect(20f, 20f, 500f, 300f); // boundaries (x, y, width, height)
	public int buttonHeight = 26; // the height of the buttons in instances where this is not defined in the skin file
	public int buttonVSpace = 7; // vertical space between window elements
	private HelpWindow help; // a reference to the IGUI help object
	private ChatWindow chat; // reference to IGUI chat object
	private QuestAlert dialogs; // reference to the IGUI alert object
	public float imageWidth; // assigned in Inspector. original PNG's dimensions
	public float imageHeight;
	private Vector2 graphicDim;
	public HelpHint hint;
	private MissionFSM missionManager; // will tell when the user looks at this panel
	private GameObject uiCam;
	private GameObject scentCam;
	private TerritoryQuality minimap;
	// tutorial hints
	public float compassHintDelay = 90f;
	public float restHintDelay = 240f;
	// GUI state variables
	private bool hudWasOn = false;
	private bool minimapWasOn = false;
	public bool doGUIStuff = false; // sets whether the GUI is showing or not

	void Start() {
		// set background for menu
		if (GlobalState.DoNetworking) {
			// Style 28 is the "keyboard_legend" box drawn in WindowFunction, so both states get
			// the same keyboard picture for the current mode.
			guiSkin.customStyles[28].normal.background = Resources.Load("keyboard_multiplayer") as Texture2D;
			guiSkin.customStyles[28].hover.background = Resources.Load("keyboard_multiplayer") as Texture2D;
		} else {
			guiSkin.customStyles[28].normal.background = Resources.Load("keyboard_singleplayer") as Texture2D;
			guiSkin.customStyles[28].hover.background = Resources.Load("keyboard_singleplayer") as Texture2D;
		}
		// set up objects
		minimap  = FindObjectOfType(typeof (TerritoryQuality)) as TerritoryQuality;
		scentCam = GameObject.Find("Scent Camera");
		uiCam = GameObject.Find("UI Camera");
		chat = FindObjectOfType(typeof (ChatWindow)) as ChatWindow;
		hint = FindObjectOfType(typeof (HelpHint)) as HelpHint;
		missionManager = FindObjectOfType(typeof (MissionFSM)) as MissionFSM;

		help = (GetComponent(typeof (HelpWindow)) as HelpWindow);
		dialogs = FindObjectOfType(typeof (QuestAlert)) as QuestAlert;
		// Graphic width is the screen width minus the border and left window padding on both
		// sides, capped at the PNG's own width so it never scales up.
		graphicDim.x = (Screen.width - (screenBorder + guiSkin.GetStyle("window").padding.left)*2);
		graphicDim.x = Mathf.Min(graphicDim.x, imageWidth);
		// Height keeps the PNG's aspect ratio, e.g. a 1000x500 image drawn 800 wide gets 400 tall.
		graphicDim.y = graphicDim.x*(imageHeight/imageWidth);
		int longest = (int)(graphicDim.x + guiSkin.GetStyle("window").padding.left);
		// The 90 covers the title bar, hint label, spacing and button row below the picture.
		int tallest = (int)(graphicDim.y + 90); // add in window decoration heights, hardcoded
		// center the window
		windowRect = new Rect((Screen.width-longest)/2,(Screen.height-tallest)/2, longest, tallest);
		// register L-button listeners
		dialogs.RegisterListener(gameObject);
		// show hints for compass and keyboard help, show when appropriate
		StartCoroutine(ShowCompassHint());
		if (!GlobalState.DoNetworking)
			StartCoroutine(ShowRestHint());
		// The window starts hidden; only ToggleGUI or the help button turn it on, while the hint
		// coroutines keep running since they belong to this object.
		enabled = false;
	}

	IEnumerator ShowCompassHint() {
		yield return new WaitForSeconds(compassHintDelay);
		// Tips are skipped while social mode is active when the delay expires; they are not
		// retried later.
		if (!missionManager.GetSocialActive())
			dialogs.StartCoroutine(dialogs.ShowTutorial(8));
	}
	
	IEnumerator ShowRestHint() {
		yield return new WaitForSeconds(restHintDelay);
		if (!missionManager.GetSocialActive()  && dialogs.showTutorials)
			dialogs.StartCoroutine(dialogs.ShowTutorial(18));
	}
	
	// We send a message here from QuestAlert telling us that we've clicked an L-button
	public void AlertDone(int index) {
		// Only alert buttons 0 and 3 open the legend, and only while tutorials are on.
		if (index == 0 || index == 3) {
			if (dialogs.showTutorials) 
				ToggleGUI();
		}
	}
	
	// called by either the keyboard keys or the context help "?" button
	public void ShowHint(bool show) {
		if (dialogs.TutorialsOn())
			hint.enabled = show;
		else
			hint.enabled = false;
	}

	// toggles window lock and groups them with other IGUI windows
	public void ToggleGUI() {
		// don't try to show this window if other "big" windows will have to close so this one can show; unless it is showing already, in which case, please close it
		if (!doGUIStuff && ChatWindow.chatActive)
			return;
		// Closing is always allowed, but opening is refused while another window holds the lock or
		// is open.
		if (!doGUIStuff && (WindowManager.isLocked || WindowManager.otherIsOpen))
			return;

		// save states for re-enabling after keyboard legend is closed
		if (!doGUIStuff && uiCam.active)
			hudWasOn = true;
		// States are captured only when opening, so closing restores what was visible before, not
		// what is visible now.
		if (!doGUIStuff && minimap && minimap.isVisible)
			minimapWasOn = true;

		doGUIStuff = !doGUIStuff;
		// The lock follows visibility so other windows stay closed while the legend is up.
		WindowManager.isLocked = doGUIStuff;
		// inform mission stuff that we've looked at the GUI legend
		if (missionManager && !((OptionsMenu)FindObjectOfType(typeof (OptionsMenu))).doGUIStuff) {
			if (doGUIStuff)
				missionManager.RegisterEvent(MissionEvent.CompassHelpI);
			else
				missionManager.RegisterEvent(MissionEvent.CompassHelpII);
		}
		// turn off the HUD, unless there is already an IGUI window open and it wound be inappropriate to turn off the hud
		if (doGUIStuff) {
			// With another window already open the HUD is left as that window set it.
			if (!WindowManager.otherIsOpen) {
				uiCam.active = false;
				((CompassController) FindObjectOfType(typeof (CompassController))).ShowHideCompassCams(false);
				if (minimap)
					minimap.Disable();
			}
			WindowManager.UnlockCursor();
		} else {
			if (!WindowManager.otherIsOpen) {
			// restore the HUD after the legend closes, but only if it was on before this menu was requested
				if (hudWasOn) {
					uiCam.active = true;
					((CompassController) FindObjectOfType(typeof (CompassController))).ShowHideCompassCams(true);
				}
				if (minimap)
					minimap.ShowHideMap(minimapWasOn);
			}
			// reinitialize vars
			hudWasOn = false;
			// Flags are cleared so the next opening records fresh states.
			minimapWasOn = false;
			// lock the mouse cursor to the game window
			WindowManager.RelockCursor();
		}
		// turn the "legend window" itself on or off
		enabled = doGUIStuff;
		// The help hint is hidden while the legend is open and shown again when it closes.
		ShowHint(!doGUIStuff);
	}

	void  OnGUI() {
		GUI.skin = guiSkin;
		windowRect = GUI.Window(33, windowRect, WindowFunction, "Basic Keyboard Controls");
		// Focus and bring to front every frame so the legend stays above other windows while
		// enabled.
		GUI.FocusWindow(33);
		GUI.BringWindowToFront(33);
	}
	
	public void  WindowFunction (int windowID) {
		if (windowID != 33)
			return;
		GUILayout.Box(string.Empty, "keyboard_legend", GUILayout.Width(graphicDim.x), GUILayout.Height(graphicDim.y));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("To hide the onscreen help hint, press ESC, \"Game Settings\", and uncheck \"Show Tutorials.\"", "small_text");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space((float)buttonVSpace);

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Close", GUILayout.Width(60))) {
			// If another window is open, only this window is hidden, leaving the lock, cursor and
			// HUD to that window.
			if (WindowManager.otherIsOpen) {
				enabled = false;
			} else
				ToggleGUI();
			((OptionsMenu)FindObjectOfType(typeof (OptionsMenu))).childOpen = false;
		}
		GUILayout.Space(10);
		if (GUILayout.Button("More Help")) {
			// Hides the legend without ToggleGUI, so doGUIStuff and the window lock stay set while
			// the help window shows.
			enabled = false;
			help.enabled = true;
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5);
	}

	public void Main() { }

}
