/*
 * Runs a full-screen world map mode. Start caches scene objects, sizes the map window from the
 * screen and disables the component, so nothing is drawn. ToggleGUI switches between the map and
 * normal play: it hides or restores the HUD camera, minimap, compass and hint, flips cursor lock,
 * reports enter and exit events, and sets enabled so OnGUI runs only while the map is open. OnGUI
 * draws an optional border and a window filled by WindowFunction.
 */
using UnityEngine;

[System.Serializable]
public class WorldMap : MonoBehaviour {
    public GUISkin guiSkin;
    public int margin = 5;
    public int topOffset = 20;
	private int windowHeight;  // autocalc'ed height
    private Rect windowRect = new Rect(20, 20, 200, 500);
	public int buttonHeight = 26;
	public int buttonVSpace = 2;
	public string mapTitle="Amethyst\nMountain";
	public Texture[] markerTextures;
	public Texture[] markerIcons;
	public string[] legendStrings;
	public Material[] legendColors;
	public Color[] colorsNoAlpha;
	public Texture locatorMapTexture;
	public Texture distanceTexture;
	public bool doGUIStuff;
	public GameObject mapCam;
	public Camera mapCamera;
	public GUITexture mapBorder;
	private GameObject uiCam;
	private WolfCamera wolfCam;
	private MissionFSM missionManager;
	private ChatWindow chat;
	private TerritoryQuality minimap;
	private int mapSize; // autocalc'ed
	public int minWindowWidth=250;
	private WolfMeters wolfPointer;
	private StatsWindow statsPanel;
	private int windowWidth;
	private Rect borderRect;
	public Texture borderSwatch;
	bool hudWasOn=false;
	bool minimapWasOn=false;
	
	// Use this for initialization
	public void Start () {
		statsPanel = (StatsWindow) FindObjectOfType(typeof(StatsWindow));
    	chat = (ChatWindow) FindObjectOfType(typeof(ChatWindow));
    	wolfPointer = (WolfMeters) FindObjectOfType(typeof(WolfMeters));
    	minimap = (TerritoryQuality) FindObjectOfType(typeof(TerritoryQuality));
    	uiCam = GameObject.Find("UI Camera");	
		mapCam = GameObject.Find("Map Camera");
		mapCamera = (Camera) mapCam.GetComponent(typeof(Camera));
		if(mapBorder) {
		 // With a border, the map takes a square of full screen height at the right edge; on a
		 // 1280x720 screen it starts at x 560 and is 720 wide.
		 borderRect.x = Screen.width- Screen.height;
		 borderRect.y = 0;
		 borderRect.width =Screen.height;
		 borderRect.height = Screen.height;
		mapBorder.pixelInset = borderRect;	
		mapBorder.enabled = false;	
		mapCamera.pixelRect=mapBorder.GetScreenRect();
		// The width is the space left of the border minus 10, held between minWindowWidth and 1.8
		// times that value; with 560 and the default 250 it becomes min(450, max(250, 550)), so
		// 450.
		windowWidth=(int)Mathf.Max(minWindowWidth, (borderRect.x-10));
		windowWidth=(int)Mathf.Min( minWindowWidth*1.8f, windowWidth);
		} else {
		 windowWidth = (int)Mathf.Max(minWindowWidth, mapCam.camera.WorldToScreenPoint(transform.position).x - Screen.height/2f);
         windowWidth = (int)Mathf.Min(minWindowWidth*1.8f, windowWidth);
		}
        mapCam.active=false;
		missionManager = (MissionFSM) GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
		if(GlobalState.DoNetworking) {
			// Networked play leaves room for the chat window and uses a smaller map; with a 450
			// window the map is 380 pixels networked and 410 offline.
			windowHeight=Screen.height-margin-chat.windowHeight; 
			windowRect = new Rect(margin, margin, windowWidth, windowHeight);
			mapSize = windowWidth-70;
		} else {
			windowHeight=Screen.height-topOffset;
			windowRect = new Rect(margin, topOffset, windowWidth, windowHeight);
			mapSize = windowWidth-40;
		}
		// legend
		for(int i = 0; i < legendColors.Length; i++) {
			colorsNoAlpha[i]=legendColors[i].color;
			colorsNoAlpha[i].a=1.0f;
		}
		
		// Starting disabled keeps OnGUI from drawing until ToggleGUI opens the map.
		enabled=false;
	}
	
	public void ToggleGUI() {
		// Nothing changes while windows are locked or chat is active; the else branch only logs
		// why.
		if(!WindowManager.isLocked && !ChatWindow.chatActive) {
			if(!doGUIStuff && WindowManager.otherIsOpen) return;
			// Before the map opens, the HUD and minimap states are recorded so that closing
			// restores only what was visible.
			if(!doGUIStuff && uiCam.active) hudWasOn=true;
			if(!doGUIStuff && minimap && minimap.isVisible) minimapWasOn=true;
			doGUIStuff = !doGUIStuff;
			WindowManager.otherIsOpen=doGUIStuff;
			Screen.lockCursor = ! Screen.lockCursor;
			mapCam.active = doGUIStuff;
			if(doGUIStuff) {
				Debug.Log("doGUIStuff=true, call minimap.Disable()");
				if(minimap) minimap.Disable();  // must turn off minimap camera and shader
				((CompassController)FindObjectOfType(typeof(CompassController))).ShowHideCompassCams(false);
				uiCam.active=false;	
				if(((QuestAlert)FindObjectOfType(typeof(QuestAlert))).showTutorials) ((KeyboardLegendWindow)FindObjectOfType(typeof(KeyboardLegendWindow))).ShowHint(false);
			} else {
				Debug.Log("doGUIStuff=false, called minimap.ShowHideMap(minimapWasOn), minimapWasOn=" + minimapWasOn);
				if(minimap) minimap.ShowHideMap(minimapWasOn);
				if(hudWasOn) {
					((CompassController)FindObjectOfType(typeof(CompassController))).ShowHideCompassCams(true);	
					uiCam.active=true;
					if(((QuestAlert)FindObjectOfType(typeof(QuestAlert))).showTutorials) ((KeyboardLegendWindow)FindObjectOfType(typeof(KeyboardLegendWindow))).ShowHint(true);
				}
				hudWasOn=minimapWasOn=false;
				
			}
			if(missionManager) 
				if(doGUIStuff)
					missionManager.RegisterEvent(MissionEvent.EnterMap);
				else
					missionManager.RegisterEvent(MissionEvent.ExitMap);
			enabled = doGUIStuff;
			
		} else {
			Debug.Log("WindowManager.isLocked=" + WindowManager.isLocked);
			Debug.Log("chat.chatActive=" + ChatWindow.chatActive);
		}
	}
	
	public void OnGUI () {
		GUI.skin=guiSkin;
		if(mapBorder) {
			GUI.DrawTexture(borderRect, mapBorder.texture, ScaleMode.StretchToFill, true);
			GUI.DrawTexture(new Rect(0, 0, Screen.width+1-borderRect.width, Screen.height), borderSwatch, ScaleMode.StretchToFill);
		}
		// Window id 5 matches the check in WindowFunction, and windowRect is reassigned from the
		// rect that GUI.Window returns.
		windowRect = GUI.Window(5, windowRect, WindowFunction,"", "blank_bg");
	}	
	
	public void WindowFunction (int windowID) {
    	if(windowID != 5) return;
		GUILayout.BeginVertical("frame");
		GUILayout.Label(mapTitle, "title");
		// HUD-ish stuff
		GUILayout.BeginHorizontal();
		GUILayout.Label(wolfPointer.GetName() + ":");
		GUILayout.FlexibleSpace();
		// Legend index 0 is the player's own marker, drawn beside the name and tinted with its
		// opaque legend color.
		GUI.color=colorsNoAlpha[0];			GUILayout.Box(markerTextures[0], "map_marker", GUILayout.Height(24), GUILayout.Width(24));
		GUI.color = Color.white;
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace*2);
		// Legend of icons
		var legendStart=1;
		var legendEnd=legendStrings.Length;
		// Offline, entry 1 is skipped until GetMaritalStatus returns true; networked play drops
		// the last entry instead. With five legend strings, this draws entries 2 to 4 or 1 to 3.
		if(!GlobalState.DoNetworking && !missionManager.GetMaritalStatus()) {  // in ep1, don't show packpair icon until female is spotted
			legendStart++;
		} else if(GlobalState.DoNetworking) {
			legendEnd-=1;
		}
		
		// markerIcons, markerTextures and colorsNoAlpha are read with the same index, so each must
		// cover every legend entry that is drawn.
		for(int i= legendStart; i<legendEnd; i++) {
			GUILayout.BeginHorizontal();
			GUILayout.Label(legendStrings[i] + ":");
			GUILayout.FlexibleSpace();
			GUILayout.Box(markerIcons[i], "map_marker", GUILayout.Height(24), GUILayout.Width(24));
			GUILayout.Space(10);
			GUI.color=colorsNoAlpha[i];			GUILayout.Box(markerTextures[i], "map_marker", GUILayout.Height(16), GUILayout.Width(16));
			GUI.color = Color.white;
			GUILayout.EndHorizontal();
			GUILayout.Space(buttonVSpace);
		}
		// Buttons
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Because of the && short-circuit, the Pack Stats button is drawn only when loadTarget is
		// WE_2; clicking it disables WolfWalker and toggles the stats panel.
		if(LoadSaveGame.loadTarget == WQEpisode.WE_2 && GUILayout.Button("Pack Stats")) {
			((WolfWalker)FindObjectOfType(typeof(WolfWalker))).enabled=false;
			statsPanel.ToggleGUI();
			
		}
		// Start Journey appears only while the journey is unlocked and not yet active; it closes
		// the map through ToggleGUI before the journey starts.
		if(FinalJourneyMission.Main.MissionIsUnlocked && !FinalJourneyMission.Main.MissionIsActive &&
			 GUILayout.Button("Start Journey")) {
			ToggleGUI();
			FinalJourneyMission.StartJourney();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Box(distanceTexture, "map_marker", GUILayout.Height(21), GUILayout.Width(106));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		
		GUILayout.Space(buttonVSpace*2);
		GUILayout.Label("Yellowstone National Park", "centered_label", GUILayout.MaxHeight(20));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Box(locatorMapTexture, "map_marker", GUILayout.MaxHeight(mapSize), GUILayout.Width(mapSize));
                  GUILayout.FlexibleSpace();
                  GUILayout.EndHorizontal();
		if(!WindowManager.isLocked) {  // otherwise, closes for chat window, nice to have open again
			GUILayout.Space(buttonVSpace*2);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Close Map")) {
				((WolfWalker)FindObjectOfType(typeof(WolfWalker))).enabled=true;
				ToggleGUI();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
	}
}
