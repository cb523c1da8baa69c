using System;
using UnityEngine;
using System.Collections;
/// <summary>
/// Class Splash.
/// </summary>

[Serializable]
public class Splash : MonoBehaviour
{
	/// <summary>
	/// The copyright notice.
	/// </summary>

	public string	copyrightNotice 				= "Copyright © 2007-2009 Northwoods Wildlife Park and Learnworks Studio";
	/// <summary>
	/// The public version string.
	/// </summary>
	public string 		publicVersionString;
	/// <summary>
	/// The build date.
	/// </summary>
	public string 		buildDate;

	/// <summary>
	/// The GUI skin.
	/// </summary>
	public GUISkin			guiSkin;
	/// <summary>
	/// The logo graphic
	/// </summary>
	private GUITexture 		logoGraphic;
	/// <summary>
	/// The multiplayer.
	/// </summary>
	public MultiplayerWindow	multiplayer;
	/// <summary>
	/// The customize.
	/// </summary>
	public CustomizeWolfWindow	customize;
	/// <summary>
	/// The do GUI stuff.
	/// </summary>
	public bool				doGUIStuff				= true;
	/// <summary>
	/// The skyboxes.
	/// </summary>
	public Material[]		skyboxes;
	/// <summary>
	/// The top.
	/// </summary>
	private float top;
	/// <summary>
	/// The bottom.
	/// </summary>
	private float bottom;
	/// <summary>
	/// The width of the window.
	/// </summary>
	private int windowWidth					= 450;
	/// <summary>
	/// The height of the window.
	/// </summary>
	private int windowHeight				= 250;
	/// <summary>
	/// The window rectangle.
	/// </summary>
	private Rect windowRect					= new Rect(20, 20, 200, 600);	//SP windows have their own
	/// <summary>
	/// The MPwindow rectangle.
	/// </summary>
	private Rect MPwindowRect				= new Rect(20, 20, 200, 400);	//MP windows have their own
	/// <summary>
	/// The width of the button.
	/// </summary>
	private int buttonWidth					= 160;
	/// <summary>
	/// The button v space.
	/// </summary>
	private int buttonVSpace				= 4;
	/// <summary>
	/// The startup.
	/// </summary>
	private bool startup					= true;
	/// <summary>
	/// The choose sp.
	/// </summary>
	private bool chooseSP					= false;
	/// <summary>
	/// The choose mp.
	/// </summary>
	private bool chooseMP					= false;
	/// <summary>
	/// The lexicon URL.
	/// </summary>
	public string	lexiconURL				= "http://www.lexicon-host.example/assets/wq/";
	public string 	loadFailMssg			= "Lexicon not loaded. Can't start multiplayer game.";
	public string 	lexiconLoadMssg			= "Looking for online lexicon. Please wait...";
	public bool		filterSinglePlayerNames = true;
	public TextAsset	builtinBadWords;
	/// <summary>
	/// The lexicon init.
	/// </summary>
	public static bool lexiconInit;
	/// <summary>
	/// The filter names in sp.
	/// </summary>
	public bool		filterNamesInSP			= true;
	/// <summary>
	/// The back to private.
	/// </summary>
	private bool	backToPrivate;

	/// <summary>
	/// The chat type selection.
	/// </summary>
	static public string chatTypeSelection = "phrase"; //phrase is a sensible default
	/// <summary>
	/// The loaded chat type.
	/// </summary>
	public string loadedChatType					= string.Empty;

	/// <summary>
	/// The time of day selection.
	/// </summary>
	static public int timeOfDaySelection	= (int) DayTime.afternoon; //afternoon is a sensible default
	/// <summary>
	/// The button style.
	/// </summary>
	public GUIStyle		buttonStyle;
	/// <summary>
	/// The active button style.
	/// </summary>
	public GUIStyle		activeButtonStyle;

	/// <summary>
	/// The download started.
	/// </summary>
	private bool downloadStarted	= false;

	/// <summary>
	/// The width height of the load save window.
	/// </summary>
	private Vector2 loadSaveWidthHeight		= new Vector2(550, 350);
	/// <summary>
	/// The load save window rectangle.
	/// </summary>
	private Rect	loadSaveWindowRect;
	/// <summary>
	/// The load save title.
	/// </summary>
	private string	loadSaveTitle;
	/// <summary>
	/// The are you surerect.
	/// </summary>
	private Rect	areYouSureRect			= new Rect(Screen.width / 2 - 200, Screen.height / 2 - 50, 400, 120);

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public virtual void Awake(){
		Lexicon.FilterNamesInSP = filterNamesInSP;
		logoGraphic = (GUITexture) GetComponent(typeof(GUITexture));
		// Scales the logo to the full screen height while keeping its aspect ratio. For example, a
		// 1024x768 inset on a 600-pixel-high screen gives 1024 / 768 * 600 = 800 pixels wide.
		int newWidth = Mathf.CeilToInt(logoGraphic.pixelInset.width / logoGraphic.pixelInset.height * Screen.height);
		// Centres the logo on its anchor by using negative offsets of half the width and height.
		// The extra pixel on each side covers the gap left by rounding.
		logoGraphic.pixelInset = new Rect(0 - (1 + Mathf.CeilToInt( newWidth / 2)), 0 - Mathf.CeilToInt(Screen.height / 2), newWidth + 1, Screen.height + 1);
		GameObject music = GameObject.Find("Theme-Music");
		music.audio.volume = PlayerPrefs.GetFloat("Music Volume", 0.8f);
		music.audio.Play();
		DontDestroyOnLoad(music);
		windowRect = new Rect((Screen.width - windowWidth) / 2, (Screen.height - windowHeight) / 2, windowWidth, windowHeight);
		// The multiplayer window sits 50 pixels lower and is 50 pixels shorter than its initial
		// rectangle. With a 400-pixel rectangle on a 768-pixel screen, y = (768 - 400) / 2 + 50 =
		// 234 and the height is 350.
		MPwindowRect = new Rect((Screen.width - windowWidth) / 2, (Screen.height - MPwindowRect.height) / 2 + 50, windowWidth, MPwindowRect.height - 50);
		multiplayer = (MultiplayerWindow) GetComponent(typeof(MultiplayerWindow));
		customize = (CustomizeWolfWindow) GameObject.Find("WolfPlayer").GetComponent("CustomizeWolfWindow");
		
		LoadSaveGame.Init();			//sets up static fields
		LoadSaveGame.dimensions = loadSaveWidthHeight;
		loadSaveWindowRect = new Rect(Screen.width / 2 - loadSaveWidthHeight.x / 2, Screen.height / 2 + 40 - loadSaveWidthHeight.y / 2, loadSaveWidthHeight.x, loadSaveWidthHeight.y);
		
		// The button strip starts at about 87.3% of the screen height. On a 768-pixel screen top
		// is about 670.5 and bottom is 768 - 7.68 = 760.32.
		top 				= Screen.height * 0.8730469f;
		bottom 				= Screen.height - Screen.height * 0.01f;

		// Copies the skin style so that editing the copies leaves the shared skin untouched.
		buttonStyle = new GUIStyle(guiSkin.GetStyle("button"));
		activeButtonStyle = new GUIStyle(buttonStyle);
		// The selected chat-type button is drawn with the pressed look as its resting state, which
		// marks the current choice.
		activeButtonStyle.normal = buttonStyle.active;
	}

	/// <summary>
	/// Starts this instance.
	/// </summary>
	public virtual void Start(){
            print("Build version: " + publicVersionString);
            print("Build date: " + buildDate);
	}

	/// <summary>
	/// Fetches the online words.
	/// </summary>
	/// <returns>IEnumerator.</returns>
	public virtual IEnumerator FetchOnlineWords(){
		// Switches to the online bank first, so an online bank that was already loaded is reused
		// without downloading again.
		Lexicon.SetBank("online"); //if only text has changed, don't bother downloading the new one
		if (Lexicon.BankLoaded("online")) yield break;
		
		downloadStarted = true;
		lexiconInit		= false;
		GameObject lexiconObj = null;
		TextAsset onlineLexicon = null;	
		// The bundle address is the base URL plus the lexicon basename, the bundle name and
		// ".unity3d".
		string url = lexiconURL + Lexicon.Basename + NetworkController.lexiconBundleName + ".unity3d" ;		
		if (Application.isEditor)  Debug.Log("Download lexicon from: " + url + " " + transform.name);
		WWW download = new WWW(url);
		// Raised only while waiting for the download. It goes back to Normal once data has
		// arrived.
		download.threadPriority = ThreadPriority.High;
		yield return download;
				
		// On failure, clearing downloadStarted lets the multiplayer window stop showing the wait
		// message and show loadFailMssg instead.
		if (download.error != null){
			lexiconInit 			= false;
			downloadStarted		= false;
			print ("Can't start MP game: " + download.error);
			yield break;
		}
		
		download.threadPriority = ThreadPriority.Normal;
		AssetBundle resourceFile = download.assetBundle;
		if (!resourceFile){
			print ("Couldn't find the lexicon file. Can't start MP game.");
			lexiconInit 			= false;
			downloadStarted 		= false;
			yield break;
		}
		
		// Raised while assets are pulled from the bundle, then restored to Normal near the end.
		Application.backgroundLoadingPriority = ThreadPriority.High;
		
		// The first asset sets lexiconInit; a later one that is missing clears it for good.
		onlineLexicon = (TextAsset) resourceFile.Load("badwords", typeof(TextAsset));
		if (onlineLexicon){
			Lexicon.PopulateBadWords(onlineLexicon.text); 
			lexiconInit		= true;
		} else {
			print ("Bad words not found. Can't start mp game");
			lexiconInit = false;
		}
		onlineLexicon = (TextAsset) resourceFile.Load("lexicon", typeof(TextAsset));
		if (onlineLexicon){
			Lexicon.Populate(onlineLexicon.text); 
		} else {
			print ("Lexicon not found. Can't start mp game");
			lexiconInit = false;
		}
		onlineLexicon = (TextAsset) resourceFile.Load("phraseChat", typeof(TextAsset));
		if (onlineLexicon){
			ChatPhrasesModel.Populate(onlineLexicon.text); 
		} else {
			print ("Lexicon not found. Can't start mp game");
			lexiconInit = false;
		}
		
		onlineLexicon = (TextAsset) resourceFile.Load("MP Rules", typeof(TextAsset));
		if (onlineLexicon){
			RulesGUI.TextToShow = onlineLexicon.text;
		} else {
			print ("Lexicon not found. Can't start mp game");
			lexiconInit = false;
		}
		
		// If RemoteLexicon is missing, lexiconObj stays null, and the two lines below then log
		// nothing and use an empty chat type.
		lexiconObj = (GameObject) resourceFile.Load("RemoteLexicon");
		
		Debug.Log("Loaded, displaying update date");
		if (lexiconObj) print("Lexicon last updated: " + ((LexiconContents) lexiconObj.GetComponent(typeof(LexiconContents))).buildDate);
		// An empty chat type enables all three chat buttons in the multiplayer window. A non-empty
		// one locks the choice to that type.
		loadedChatType = lexiconObj ? ((LexiconContents) lexiconObj.GetComponent(typeof(LexiconContents))).chatType : string.Empty;
		if (loadedChatType == string.Empty) chatTypeSelection = "phrase"; //default to phrase chat if we're missing chat support
		else chatTypeSelection = loadedChatType;
		Application.backgroundLoadingPriority = ThreadPriority.Normal;
		
		downloadStarted		= false;
	}

	/// <summary>
	/// Sets the local name filtering.
	/// </summary>
	public virtual void SetLocalNameFiltering(){
		// Switching back to the single player bank means that returning from multiplayer does not
		// reload it.
		Lexicon.SetBank("single player");			//if we are returning from multiplayer, we don't have to reload the lexicon
		if (Lexicon.BankLoaded("single player")) return;
		if (filterSinglePlayerNames){
			if (Application.isEditor) Debug.Log("Filtering with builtin bad words for single player.");
			if (builtinBadWords) {
				Lexicon.PopulateBadWords(builtinBadWords.text);
				if (Application.isEditor) Debug.Log("Builtin badwords loaded.");
			} else {
				if (Application.isEditor) Debug.Log("No builtin badwords found. Not filtering names in single player");
				// Turned off so that FilterNamesInSP below reports no filtering when no builtin list exists.
				filterSinglePlayerNames = false;
			}
		}
		Lexicon.FilterNamesInSP = filterSinglePlayerNames;
	}

	/// <summary>
	/// Toggles the GUI.
	/// </summary>
	/// <param name="flag">The flag.</param>
	public virtual void ToggleGUI(System.Object flag){
		// A true flag always clears the multiplayer state before the menus are shown again.
		if ((bool) flag)  Loader.IsMultiplayer = false; //Just to be sure if user had an active mp connection to NC then came back
		doGUIStuff 		= (bool) flag;
		
		logoGraphic.enabled = (bool) flag;
		// One flag sets every menu state. Because OnGUI checks startup before chooseSP and
		// chooseMP, true shows the startup screen.
		startup				= (bool) flag;
		chooseMP			= (bool) flag;
		chooseSP			= (bool) flag;
	}


	/// <summary>
	/// Toggles the GUI extended.
	/// </summary>
	/// <param name="_doGUIStuff">The do GUI stuff.</param>
	/// <param name="_logoGraphic">The logo graphic.</param>
	/// <param name="_startup">The startup.</param>
	/// <param name="_chooseMP">The choose mp.</param>
	/// <param name="_chooseSP">The choose sp.</param>
	/// <param name="_backToPrivate">The back to private.</param>
	public virtual void ToggleGUIExtended(System.Object _doGUIStuff, System.Object _logoGraphic, System.Object _startup, System.Object _chooseMP, System.Object _chooseSP, System.Object _backToPrivate){
		doGUIStuff 		= (bool) _doGUIStuff;
		
		logoGraphic.enabled = (bool) _logoGraphic;
		startup				= (bool) _startup;
		chooseMP			= (bool) _chooseMP;
		chooseSP			= (bool) _chooseSP;	
		backToPrivate		= (bool) _backToPrivate;
	}
	
	
	/// <summary>
	/// Sets the skybox.
	/// </summary>
	/// <param name="index">The index.</param>
	public virtual void SetSkybox(int index){
		// The index must lie within skyboxes. Callers here use only 0 and 1.
		RenderSettings.skybox = skyboxes[index];
	}
	
	/// <summary>
	/// Called when [GUI].
	/// </summary>
	public virtual void OnGUI(){
		if (doGUIStuff){
			GUI.skin = guiSkin;
			
			// The load window takes priority over every menu while a save file is being chosen.
			if (LoadSaveGame.selectLoadFile){
				loadSaveTitle = (!LoadSaveGame.selectLoadFile)?"Save Game":"Load Game";
				loadSaveWindowRect =  GUI.Window (1, loadSaveWindowRect, LoadSaveGame.WindowFunction, loadSaveTitle);
				// Keeps the load window on top unless the delete confirmation is open, which then
				// goes in front of it.
				if (!LoadSaveGame.areYouSure) GUI.BringWindowToFront(1);

				if (LoadSaveGame.areYouSure){					
					areYouSureRect =  GUI.Window (786, areYouSureRect, LoadSaveGame.AreYouSureWindow, "This game will be removed");	
					GUI.BringWindowToFront(786);
				}
				
			}else if (startup){
				//Begin startup GUI
				logoGraphic.enabled = true;
				
				// The area is three button widths plus 25 pixels, centred horizontally, and fills
				// the strip between top and bottom.
				GUILayout.BeginArea(new Rect( Screen.width / 2 - buttonWidth * 1.5f - 25 , top, 25 + buttonWidth * 3 , bottom - top));
				GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
					if (GUILayout.Button("Single Player", "button_flex", GUILayout.Height(30), GUILayout.Width(buttonWidth))){
						SetLocalNameFiltering();
						startup 		= false;
						chooseSP		= true;
						chooseMP		= false;
					}
					GUILayout.FlexibleSpace();
					if (GUILayout.Button("Multiplayer", "button_flex", GUILayout.Height(30), GUILayout.Width(buttonWidth))){
						// Starts the download before hiding the menu. Until it finishes, the
						// multiplayer window shows lexiconLoadMssg because downloadStarted is set.
						StartCoroutine(FetchOnlineWords());
						ToggleGUI(false);
						customize.isMultiplayer = true;
						customize.ToggleGUI();
					}
					GUILayout.FlexibleSpace();
					if (GUILayout.Button("QUIT", "button_flex", GUILayout.Height(30), GUILayout.Width(80))) Application.Quit();
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label("Version " + publicVersionString + ", released on " + buildDate, "label_centered_yellow");
				GUILayout.Label(copyrightNotice, "label_centered_yellow");
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.EndArea();
				//End startup GUI
				if (Loader.IsMultiplayer){
					ToggleGUI(false);
					customize.isMultiplayer = true;
					multiplayer.ToggleGUI();
				}
				
			} else if (chooseSP){
				windowRect = GUI.Window(98, windowRect, SPWindowFunction, "Single Player Games");
				GUI.FocusWindow(98);
				GUI.BringWindowToFront(98);
			} else if (chooseMP){
				MPwindowRect = GUI.Window(95, MPwindowRect, MPWindowFunction, "Multiplayer Games");
				GUI.FocusWindow(95);
				GUI.BringWindowToFront(95);
			}
		}
		
	}
	
	/// <summary>
	/// The single player window function.
	/// </summary>
	/// <param name="windowID">The window ID.</param>
	public virtual void SPWindowFunction(int windowID){
		//WindowID is 98
      	if (windowID == 98){
      		//this is to reserve space for the window's label
			GUILayout.Space(30);
			
      		GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
					GUILayout.Label("Start at the beginning on Amethyst Mountain", "label_centered_small", GUILayout.Width(buttonWidth));
					GUILayout.Space(buttonVSpace);
					if (GUILayout.Button("New Game", GUILayout.Width(buttonWidth))){
						// Skybox 0 is also the one set for the Amethyst Mountain multiplayer map.
						SetSkybox(0);	//Skybox 0 is desert, and is used on both maps
						ToggleGUI(false);
						customize.isMultiplayer = false; 		//Turns animations on for Wolf
						LoadSaveGame.loadTarget = WQEpisode.WE_1;
						GlobalStated.CurrentEpisode = WQEpisode.WE_1; 
						MissionFSM.ResetStats();
						customize.ToggleGUI();
					}
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
					GUILayout.Label("Continue playing saved game", "label_centered_small", GUILayout.Width(buttonWidth));
					GUILayout.Space(buttonVSpace);
					if (GUILayout.Button("Amethyst Mountain", GUILayout.Width(buttonWidth))){
						// Returning to the startup state is safe because OnGUI draws the load
						// window before the startup screen while selectLoadFile is true.
						LoadSaveGame.selectLoadFile = true;
						LoadSaveGame.loadTarget = WQEpisode.WE_1;
						SaveUtil.Init(); 		//Checks if save slot is empty
						
						chooseSP 	= false;
						startup		= true;
					}
					GUILayout.Space(buttonVSpace);
					if (SaveUtil.Episode2Available){
						if (GUILayout.Button("Slough Creek", GUILayout.Width(buttonWidth))){
							LoadSaveGame.loadTarget = WQEpisode.WE_2;
							LoadSaveGame.selectLoadFile = true;
							GlobalStated.CurrentEpisode = WQEpisode.WE_2; 
							SaveUtil.Init(); 		//Checks if save slot is empty	
							chooseSP 	= false;
							startup		= true;
						}
					} else GUILayout.Button("Slough Creek", "button_disabled", GUILayout.Width(buttonWidth));
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			if (!SaveUtil.Episode2Available){
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.Label("(You must complete Amethyst Mountain before you can play Slough Creek.)","label_centered_small");
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
			}
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				// Escape counts only on key release. Use() consumes the event so it is not handled
				// again in the same frame.
				if (GUILayout.Button("Go Back") || Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.keyUp){
					Event.current.Use();
					chooseSP 	= false;
					startup		= true;
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
		}
	}
	

/// <summary>
/// The multiplayer window function.
/// </summary>
/// <param name="windowID">The window ID.</param>
	public virtual void MPWindowFunction(int windowID){
		//WindowID is 95
      	if (windowID == 95){
      		//this is to reserve space for the window's label
			GUILayout.Space(30);
			
			// Checked before lexiconInit because lexiconInit is false for the whole download.
			// Otherwise the failure message would flash during loading.
			if (downloadStarted){
				GUILayout.Space(20);
				GUILayout.Label(lexiconLoadMssg, "centered_label");
				GUILayout.Space(20);
				return;
			}
			
			if (!lexiconInit){
				GUILayout.Space(20);
				GUILayout.Label(loadFailMssg, "centered_label");
				GUILayout.Space(20);
				return;
			}
			
      		GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label("Choose a time of day", "label_centered_small");
				GUILayout.Space(buttonVSpace);
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			// The four entries map to indices 0 to 3, which are cast to DayTime when a map is
			// chosen. The default of 1 selects the second entry.
			timeOfDaySelection = GUILayout.SelectionGrid(timeOfDaySelection, new string[] {"Dawn", "Afternoon", "Dusk", "Midnight"}, 4);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label("Choose chat type", "label_centered_small");
				GUILayout.Space(buttonVSpace);
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				// Each button is enabled only when the bundle allows its chat type or names none.
				GUI.enabled = (loadedChatType == string.Empty || loadedChatType == "lexicon");
				if (GUILayout.Button("Lexicon Chat", (chatTypeSelection == "lexicon")?activeButtonStyle:buttonStyle)) chatTypeSelection = "lexicon";
				GUI.enabled = (loadedChatType == string.Empty || loadedChatType == "phrase");
				if (GUILayout.Button("Phrase Chat", (chatTypeSelection == "phrase")?activeButtonStyle:buttonStyle)) chatTypeSelection = "phrase";
				GUI.enabled = (loadedChatType == string.Empty || loadedChatType == "disabled");
				if (GUILayout.Button("Disabled", (chatTypeSelection == "disabled")?activeButtonStyle:buttonStyle)) chatTypeSelection = "disabled";
				// Re-enables the GUI so that the map and back buttons below stay clickable.
				GUI.enabled = true;
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label("Choose a location in Yellowstone to play in", "label_centered_small");
				GUILayout.Space(buttonVSpace);
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				if (GUILayout.Button("Amethyst Mountain", GUILayout.Width(buttonWidth))){
					SetSkybox(0);
					ToggleGUI(false);
					NetworkController.mainGameLevel = DemoLevels.teaser_level;
					// Time of day and chat type are passed on before the network window opens, so
					// the next level load picks them up.
					TimeOfDayManager.SetTimeOnNextLoad((DayTime) timeOfDaySelection);
					ChatPhrasesModel.SetPrimaryChat(chatTypeSelection);
					// backToPrivate is the value last set through ToggleGUIExtended and is false
					// until that is called.
					multiplayer.StartWindow(backToPrivate);
				}
				GUILayout.FlexibleSpace();
				if (GUILayout.Button("Slough Creek", GUILayout.Width(buttonWidth))){
					SetSkybox(1);
					ToggleGUI(false);
					NetworkController.mainGameLevel = DemoLevels.main_level;
					TimeOfDayManager.SetTimeOnNextLoad((DayTime) timeOfDaySelection);
					ChatPhrasesModel.SetPrimaryChat(chatTypeSelection);
					multiplayer.StartWindow(backToPrivate);
				}
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if (GUILayout.Button("Slough Creek with Snowpack", GUILayout.Width(buttonWidth + 100))){
					SetSkybox(1);
					ToggleGUI(false);
					NetworkController.mainGameLevel = DemoLevels.teaser_level_snow;
					TimeOfDayManager.SetTimeOnNextLoad((DayTime) timeOfDaySelection);
					ChatPhrasesModel.SetPrimaryChat(chatTypeSelection);
					multiplayer.StartWindow(backToPrivate);
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if (GUILayout.Button("Go Back") || Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.keyUp){
					Event.current.Use();
					chooseSP 	= false;
					startup		= true;
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(10);
		
		}
	}
	
}
