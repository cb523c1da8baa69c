/*
 * Runs the in-game options menu. ToggleGUI opens and closes it: on opening it records whether
 * walker controls, the HUD camera and the minimap were on, and turns them off. On closing it turns
 * back on those that were. While open it holds WindowManager's lock. OnGUI draws the menu plus a
 * load/save picker and a confirmation window, driven by LoadSaveGame's static flags. Buttons hand
 * off to sibling windows. OnLevelWasLoaded finishes a pending load once the walker exists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using AssemblyUnityScript;

[System.Serializable]
public class OptionsMenu : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin guiSkin;
    public int windowWidth = 250;
    public int windowHeight = 290;
    private UnityEngine.Rect windowRect = new UnityEngine.Rect(20, 20, 200, 500);
    public int buttonHeight = 26;
    public int buttonVSpace = 2;
    public bool doGUIStuff;
    public QualityMenu qualityMenu;
    public QuitWindow quitWindow;
    public KeyboardLegendWindow help;
    public CreditsWindow credits;
    public ChatWindow chat;
    public StatsWindow statsPanel;
    private UnityEngine.GameObject uiCam;
    private WolfWalker walker;
    private MissionFSM missionManager;
    private WorldMap map;
    private UnityEngine.Camera scentCam;
    private QuestAlert dialogs;
    private int screenShotCounter;
    private CompassController compass;
    private HelpWindow textHelp;
    private TerritoryQuality minimap;
    public bool childOpen;
    private bool controlsWereOn;
    public bool hudWasOn;
    public bool hintWasOn;
    private bool minimapWasOn;
    private UnityEngine.Rect loadSaveWindowRect;
    /// <summary>
    /// Set from the screen size when the component is created: a 400x120 box centred on screen.
    /// </summary>
    private UnityEngine.Rect areYouSureRect = new UnityEngine.Rect((UnityEngine.Screen.width / 2) - 200, (UnityEngine.Screen.height / 2) - 50, 400, 120);
    private UnityEngine.Vector2 loadSaveWidthHeight = new UnityEngine.Vector2(550, 350);
    private string loadSaveTitle;
	
	public virtual void Start ()
	{
		compass = (CompassController)UnityEngine.Object.FindObjectOfType(typeof(CompassController));
		dialogs = (QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert));
		qualityMenu = (QualityMenu)GetComponent(typeof(QualityMenu));
		quitWindow = (QuitWindow)GetComponent(typeof(QuitWindow));
		minimap = (TerritoryQuality)UnityEngine.Object.FindObjectOfType(typeof(TerritoryQuality));
		chat = (ChatWindow)UnityEngine.Object.FindObjectOfType(typeof(ChatWindow));
		map = (WorldMap)UnityEngine.Object.FindObjectOfType(typeof(WorldMap));
		credits = (CreditsWindow)GetComponent(typeof(CreditsWindow));
		help = (KeyboardLegendWindow)GetComponent(typeof(KeyboardLegendWindow));
		textHelp = (HelpWindow)GetComponent(typeof(HelpWindow));
		statsPanel = (StatsWindow)GetComponent(typeof(StatsWindow));
		uiCam = UnityEngine.GameObject.Find("UI Camera");
		// Requires a scene object named "Scent Camera" that has a Camera.
		scentCam = (UnityEngine.Camera)UnityEngine.GameObject.Find("Scent Camera").GetComponent(typeof(UnityEngine.Camera));
		missionManager = (MissionFSM)UnityEngine.Object.FindObjectOfType(typeof(MissionFSM));
		windowRect = new UnityEngine.Rect((UnityEngine.Screen.width - this.windowWidth) / 2, (UnityEngine.Screen.height - windowHeight) / 2, windowWidth, windowHeight);
		loadSaveWindowRect = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - this.loadSaveWidthHeight.x / 2, UnityEngine.Screen.height / 2 - this.loadSaveWidthHeight.y / 2, this.loadSaveWidthHeight.x, this.loadSaveWidthHeight.y);
		// The picker's size is shared with LoadSaveGame so both use the same dimensions.
		LoadSaveGame.dimensions = this.loadSaveWidthHeight;
		// The component stays disabled, and so draws nothing, until ToggleGUI opens the menu.
		this.enabled = false;
	}
	
	public virtual void SetWolfWalker (WolfWalker ww)
	{
		this.walker = ww;
	}
	
	public virtual void ForceSaveDialog ()
	{
		UnityEngine.Debug.Log("Forcing save dialog");
		// The menu must be opened before the flag is set. ToggleGUI clears both picker flags, and
		// it returns early while either one is set.
		if ((!this.doGUIStuff)) {
			this.ToggleGUI();
		}
		LoadSaveGame.selectSaveFile = true;
	}
	
	public virtual void ForceLoadDialog ()
	{
		UnityEngine.Debug.Log("Forcing load dialog");
		if ((!this.doGUIStuff)) {
			this.ToggleGUI();
		}
		LoadSaveGame.selectLoadFile = true;
	}
	
	public virtual void ToggleGUI ()
	{
		// childOpen is set by Pack Stats, and toggles are ignored while it stays set.
		if (this.childOpen) {
			return;
		}
		// Opening is refused while another window holds the lock, but closing always passes this
		// check.
		if (!doGUIStuff && WindowManager.isLocked) return;

		// While the load or save picker is up, the menu stays as it is, and so does the shared flag
		// below.
		if ((LoadSaveGame.selectLoadFile || LoadSaveGame.selectSaveFile)) {
			return;
		}
		// Flipped on each accepted toggle, so it changes in step with doGUIStuff.
		WindowManager.otherIsOpen = !WindowManager.otherIsOpen;
		// These "was on" flags are recorded only when opening, before doGUIStuff flips, so closing
		// can restore just what the menu turned off.
		if ((!this.doGUIStuff && ((UnityEngine.Object)this.walker) && RuntimeServices.ToBool(this.walker.enabled))) {
			this.controlsWereOn = true;
		}
		if ((!this.doGUIStuff && (uiCam.active || this.help.doGUIStuff))) {
			this.hudWasOn = true;
		}
		if ((!this.doGUIStuff && ((UnityEngine.Object)this.minimap && this.minimap.isVisible))) {
			this.minimapWasOn = true;
		}
		this.doGUIStuff = !this.doGUIStuff;
        WindowManager.isLocked = doGUIStuff;
		if (GlobalState.DoNetworking) {
			// In networked play the chat window is toggled along with the menu.
			this.chat.doGUIStuff = !this.chat.doGUIStuff;
		}
		// Every toggle closes the child panels and clears the picker flags, whichever way it goes.
		this.qualityMenu.enabled = false;
		this.credits.enabled = false;
		this.help.enabled = false;
		this.textHelp.doGUIStuff = false;
		this.statsPanel.doGUIStuff = false;
		LoadSaveGame.selectLoadFile = false;
		LoadSaveGame.selectSaveFile = false;
		if (((UnityEngine.Object)this.missionManager)) {
			if (this.doGUIStuff) {
				this.missionManager.RegisterEvent(MissionEvent.OPEN_CHILD_WINDOW);
			} else {
				this.missionManager.RegisterEvent(MissionEvent.CLOSE_CHILD_WINDOW);
			}
		}
		if ((!this.doGUIStuff)) {
			LoadSaveGame.selectLoadFile = false;
			// The HUD comes back only if it was on before opening and the quality menu's hideHUD
			// is off.
			if ((this.hudWasOn && !qualityMenu.hideHUD)) {
				uiCam.active = true;
				this.compass.ShowHideCompassCams(true);
			}
			if ((this.controlsWereOn)) {
                (this.walker).enabled = true;
				((WolfFSM)this.walker.GetComponent(typeof(WolfFSM))).enabled = true;
			}
			if (((UnityEngine.Object)this.minimap)) {
				this.minimap.ShowHideMap(this.minimapWasOn);
			}
			// Cleared so the next opening records a fresh state.
			this.hudWasOn = false;
			this.minimapWasOn = false;
			this.controlsWereOn = false;
            WindowManager.RelockCursor();
		} else {
            UnityEngine.Screen.lockCursor = false;
            // During a social interaction the walker keeps its controls while the menu is open.
            if (((UnityEngine.Object)this.walker && !this.missionManager.GetSocialActive())) {
                this.walker.enabled = false;
                ((WolfFSM)this.walker.GetComponent(typeof(WolfFSM))).enabled = false;
            }
            // The UI camera stays on while the world map is showing.
            if (!map.doGUIStuff)
            {
                uiCam.active = false;
            }
			this.compass.ShowHideCompassCams(false);
			if (((UnityEngine.Object)this.minimap)) {
                this.minimap.Disable();
			}
		}
		// Tying enabled to doGUIStuff means OnGUI runs only while the menu is open.
		this.enabled = doGUIStuff;
		this.help.ShowHint(!doGUIStuff);
	}
	
	public virtual IEnumerator OnLevelWasLoaded (int lvl)
	{
		// A save is loaded only when the new level is at or past the main game level and a save
		// descriptor is pending.
		if ((lvl >= NetworkController.mainGameLevel) && !RuntimeServices.EqualityOperator(LoadSaveGame.saveDescriptor, null)) {
			LoadSaveGame.PreLoad(LoadSaveGame.saveDescriptor);
			UnityEngine.Debug.Log("Options waiting on wolfwalker...");
			// Yields once per frame until a WolfWalker singleton exists, then loads.
			while (!((UnityEngine.Object)WolfWalker.singleton)) {
				yield return 1;
			}
			UnityEngine.MonoBehaviour.print(RuntimeServices.op_Addition("Loading game: ", LoadSaveGame.saveDescriptor.SaveName));
			LoadSaveGame.Load(LoadSaveGame.saveDescriptor);
			// Clearing the descriptor stops later level loads from loading the same save again.
			// loadedFlag records whether this level came from a save.
			LoadSaveGame.saveDescriptor = null;
			LoadSaveGame.loadedFlag = LoadSaveGame.loadedString;
		} else {
			UnityEngine.MonoBehaviour.print(RuntimeServices.op_Addition("New game started with level ", lvl));
			LoadSaveGame.loadedFlag = string.Empty;
		}
	}
	
	public virtual void OnGUI ()
	{
		UnityEngine.GUI.skin = this.guiSkin;
		windowRect = UnityEngine.GUI.Window(0, windowRect, new UnityEngine.GUI.WindowFunction(this.WindowFunction), "Options");
		if ((LoadSaveGame.selectLoadFile || LoadSaveGame.selectSaveFile)) {
			// The title reads "Save Game" unless the load flag is set.
			this.loadSaveTitle = ((RuntimeServices.ToBool((!LoadSaveGame.selectLoadFile))) ? "Save Game" : "Load Game");
			this.loadSaveWindowRect = UnityEngine.GUI.Window(1, this.loadSaveWindowRect, new UnityEngine.GUI.WindowFunction(LoadSaveGame.WindowFunction), this.loadSaveTitle);
			// The picker is raised unless the confirmation is up; the confirmation is then raised
			// above it.
			if ((!LoadSaveGame.areYouSure)) {
				UnityEngine.GUI.BringWindowToFront(1);
			}
		}
		if (LoadSaveGame.areYouSure) {
			this.areYouSureRect = UnityEngine.GUI.Window(786, this.areYouSureRect, new UnityEngine.GUI.WindowFunction(LoadSaveGame.AreYouSureWindow), "This game will be removed");
			UnityEngine.GUI.BringWindowToFront(786);
		}
	}
	
	public virtual void WindowFunction (int windowID)
	{
		if ((windowID != 0)) {
			return;
		}
		UnityEngine.GUILayout.Space(30);
		if (UnityEngine.GUILayout.Button("Resume Game", new UnityEngine.GUILayoutOption[0])) {
			this.ToggleGUI();
		}
		UnityEngine.GUILayout.Space(buttonVSpace);
		if (UnityEngine.GUILayout.Button("New Game", new UnityEngine.GUILayoutOption[0])) {
			// A networked host disconnects and unregisters from the master server before leaving.
			if ((GlobalState.DoNetworking && UnityEngine.Network.isServer)) {
				UnityEngine.Network.Disconnect();
                UnityEngine.MasterServer.UnregisterHost();
			}
			// The menu is closed first so the saved control and HUD state is restored. Then the
			// alert, the music removal, the mission shutdown and the splash load follow.
			this.ToggleGUI();
			((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).StartCoroutine(((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).ShowAlert(4));
			UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("Theme-Music"));
			Ep2MissionManager.Shutdown();
            Loader.LoadSplash();
		}
		UnityEngine.GUILayout.Space(this.buttonVSpace);
		// Load and Save work only offline, when the load-save lock check returns true and no
		// respawn is under way. Otherwise they are drawn as disabled buttons whose clicks are
		// ignored.
		if ((!GlobalState.DoNetworking && RuntimeServices.ToBool(this.missionManager.GetLoadSaveLock()) && !RuntimeServices.ToBool(this.missionManager.GetRespawnStatus()))) {
			if (UnityEngine.GUILayout.Button("Load Game", new UnityEngine.GUILayoutOption[0])) {
				LoadSaveGame.selectLoadFile = true;
				SaveUtil.Init();		// keeps the choice on a save of this episode's list
			}
			UnityEngine.GUILayout.Space(this.buttonVSpace);
			// Once the final journey is complete, saving is shown as disabled.
			if (!FinalJourneyMission.Main.JourneyComplete){
                if (UnityEngine.GUILayout.Button("Save Game", new UnityEngine.GUILayoutOption[0])) {
                    LoadSaveGame.selectSaveFile = true;
                    LoadSaveGame.Init();
                }
			} else {
                UnityEngine.GUILayout.Button("Save Game", "button_disabled", new UnityEngine.GUILayoutOption[0]);
            }
		} else {
			UnityEngine.GUILayout.Button("Load Game", "button_disabled", new UnityEngine.GUILayoutOption[0]);
			UnityEngine.GUILayout.Space(this.buttonVSpace);
			UnityEngine.GUILayout.Button("Save Game", "button_disabled", new UnityEngine.GUILayoutOption[0]);
		}
		UnityEngine.GUILayout.Space(this.buttonVSpace);
		if (!GlobalState.DoNetworking) {
			if (UnityEngine.GUILayout.Button("Pack Stats", new UnityEngine.GUILayoutOption[0])) {
				// Hides the menu and sets childOpen, which blocks toggles until it is cleared. The
				// walker is stopped and the lock is held while stats are up.
				this.enabled = false;
				childOpen = true;
				statsPanel.ToggleGUI();
				((WolfWalker)UnityEngine.Object.FindObjectOfType(typeof(WolfWalker))).enabled = false;
                WindowManager.isLocked = true;
			}
		} else {
			UnityEngine.GUILayout.Button("Pack Stats", "button_disabled", new UnityEngine.GUILayoutOption[0]);
		}
		UnityEngine.GUILayout.Space(this.buttonVSpace);
		if (UnityEngine.GUILayout.Button("Game Settings", new UnityEngine.GUILayoutOption[0])) {
			// The menu is swapped for the quality menu by disabling only this component.
			// doGUIStuff stays true.
			this.enabled = false;
			qualityMenu.enabled = true;
		}
		UnityEngine.GUILayout.Space(this.buttonVSpace);
		if (UnityEngine.GUILayout.Button("Interface Help", new UnityEngine.GUILayoutOption[0])) {
			// Help and credits open over the menu without hiding it.
			help.enabled = true;
		}
		UnityEngine.GUILayout.Space(this.buttonVSpace);
		if (UnityEngine.GUILayout.Button("Credits", new UnityEngine.GUILayoutOption[0])) {
			credits.enabled = true;
		}
		UnityEngine.GUILayout.Space(this.buttonVSpace);
		if (UnityEngine.GUILayout.Button("Quit Game", new UnityEngine.GUILayoutOption[0])) {
			quitWindow.enabled = true;
		}
	}
	
	public virtual void Main ()
	{
	}
}
