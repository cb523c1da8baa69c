/*
 * Runs the save and load dialog and moves game state between the scene and save files in two
 * formats. WindowFunction redraws the file list on each GUI pass from SaveUtil's episode lists and
 * keeps the picked row in fileChoice. Load hands the picked SaveDescriptor to Loader.LoadLevel;
 * Save calls Save with the typed name plus ".wolfquest"; Delete only raises areYouSure for
 * AreYouSureWindow to confirm. Load picks LoadEpisode1 or LoadEpisode2 by the descriptor's
 * SaveFormat, PreLoad places carcasses and the spawn point, and Save picks SaveEpisode1 or
 * SaveEpisode2, which read the scene and the profile prefs. All of this state lives in static
 * fields, and loading any save switches the pref helpers to the SAVED_ keys through loadedFlag.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class LoadSaveGame : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The save picked for loading. The Load button sets it, InitEp2 sets it when Loader calls
	/// back, and Init clears it to null.
	/// </summary>
	public static SaveDescriptor	saveDescriptor;
	/// <summary>
	/// Refreshed at the start of every WindowFunction pass, so it stays null until the dialog has
	/// drawn once; AreYouSureWindow returns early while it is null.
	/// </summary>
	private static SaveDescriptor[] choices;
    public static string PSC = "/";
	/// <summary>
	/// Prefix put in front of every key read by IntPref, FloatPref and StringPref. It starts empty,
	/// so reads hit the plain profile keys; LoadEpisode1 and LoadEpisode2 set it to loadedString.
	/// </summary>
	public static string loadedFlag = string.Empty;
	/// <summary>
	/// Prefix for the pref keys that the loaders write the saved wolf's traits under, so a load
	/// writes "SAVED_Wolf Name" and leaves "Wolf Name" as it was.
	/// </summary>
	public static string loadedString = "SAVED_";
	/// <summary>
	/// Text in the save-name field. It is filled from the picked row's PrettyName and edited by the
	/// player, and Save receives it with ".wolfquest" appended.
	/// </summary>
	public static string saveField = string.Empty;
	/// <summary>
	/// Index that was last copied into saveField. Starting at -1 makes the first pass copy the
	/// picked row's name; after that a copy happens only when fileChoice changes, so the player's
	/// typing is not overwritten every frame.
	/// </summary>
	public static int	lastFileChoice = -1;
	/// <summary>
	/// Puts the dialog in load mode, which shows the Load and Delete buttons. Cancel, Load and Save
	/// all clear it.
	/// </summary>
	public static bool selectLoadFile = false;
	/// <summary>
	/// Puts the dialog in save mode, which shows the name field and the Save button. Cancel, Load
	/// and Save all clear it.
	/// </summary>
	public static bool selectSaveFile = false;
	/// <summary>
	/// Raised by Delete when a row is picked. Yes, No and Cancel lower it.
	/// </summary>
	public static bool areYouSure = false;
	/// <summary>
	/// Index into choices of the highlighted row. -1 means nothing is picked, which blocks Load and
	/// Delete.
	/// </summary>
	public static int  fileChoice = 0;
	/// <summary>
	/// Kept between GUI passes because GUILayout.BeginScrollView returns the new scroll offset and
	/// needs it back on the next pass.
	/// </summary>
	public static UnityEngine.Vector2 scrollPosition;
	/// <summary>
	/// Dialog size. Only x is used here: row buttons and the name field are x - 230 wide, so 630
	/// gives 400 pixels.
	/// </summary>
	public static UnityEngine.Vector2 dimensions;
	public static  int  lowerScrollInset = 120;
	/// <summary>
	/// Episode the game will load into. It picks which save list the dialog shows and becomes
	/// GlobalStated.CurrentEpisode in Load.
	/// </summary>
	public static WQEpisode loadTarget = WQEpisode.WE_1;
	
	/// <summary>
	/// Resets the picked save and points Loader's init callback at InitEp2 and SaveUtil's save
	/// callback at SaveEpisode2. Call it before the dialog or Loader rely on those callbacks.
	/// </summary>
	public static void Init( )
	{
		LoadSaveGame.saveDescriptor = null;
		SaveUtil.Init ();
		Loader.initCallback = new Loader.LoaderFunc(LoadSaveGame.InitEp2);
		SaveUtil.saveCallback = new SaveUtil.SaveFunc(LoadSaveGame.SaveEpisode2);
	}
	
	/// <summary>
	/// Reads an int pref under loadedFlag + nm. With loadedFlag empty, IntPref("Wolf Sex", 0) reads
	/// "Wolf Sex"; after any load it reads "SAVED_Wolf Sex". def is returned when the key is
	/// missing.
	/// </summary>
	public static int IntPref( string nm, int def )
	{
		return UnityEngine.PlayerPrefs.GetInt ((LoadSaveGame.loadedFlag + nm), def);
	}
	
	/// <summary>
	/// Same key rule as IntPref for float prefs; the save methods pass .5 as the default for every
	/// trait.
	/// </summary>
	public static float FloatPref( string nm, float def )
	{
		return UnityEngine.PlayerPrefs.GetFloat ((LoadSaveGame.loadedFlag + nm), def);
	}
	
	/// <summary>
	/// Same key rule as IntPref for string prefs.
	/// </summary>
	public static string StringPref( string nm, string def )
	{
		return UnityEngine.PlayerPrefs.GetString ((LoadSaveGame.loadedFlag + nm), def);
	}
	

    /*    Select Save Games     */
	
	public static void WindowFunction( int windowID )
	{
		// Only window 1 draws anything; any other windowID leaves the window empty.
		if( windowID == 1 )
		{
			UnityEngine.GUILayout.Space (30);							// Make some space
			
			LoadSaveGame.scrollPosition = UnityEngine.GUILayout.BeginScrollView( LoadSaveGame.scrollPosition ); // Start a scrollview window

			UnityEngine.GUILayout.BeginHorizontal( ); 
			UnityEngine.GUILayout.BeginVertical ();
			// Episode 1 shows only episode 1 saves; any other target shows SaveUtil.Episode2Saves.
			// The list is fetched again on every pass, so files added or removed show up on the
			// next frame.
			LoadSaveGame.choices = (LoadSaveGame.loadTarget == WQEpisode.WE_1	// if it's episode 1, then show only ep1 saves
				? SaveUtil.Episode1Saves : SaveUtil.Episode2Saves);
			
			for( int a = 0; a < LoadSaveGame.choices.Length; a++ )
			{
				UnityEngine.GUILayout.BeginHorizontal ();
				// The picked row is drawn with the "button_selected" style, and clicking it
				// changes nothing. Any other row's button picks it when clicked.
				if( fileChoice == a )						// show file selected
				{
					UnityEngine.GUILayout.Button (LoadSaveGame.choices[a].PrettyName, "button_selected", UnityEngine.GUILayout.Width(dimensions.x-230) );
				}
				else
				{
					if( null == LoadSaveGame.choices[a] ) UnityEngine.MonoBehaviour.print ("No choice at index  " + a );
					if( UnityEngine.GUILayout.Button (LoadSaveGame.choices[a].PrettyName, UnityEngine.GUILayout.Width(dimensions.x-230) ) ) // show file
					{
						fileChoice = a;
					}
				}
				UnityEngine.GUILayout.Space (15);
				// Each row shows the save's Modified text in a 150-pixel column to the right of
				// its name button.
				UnityEngine.GUILayout.Label (LoadSaveGame.choices[a].Modified, "small_text", UnityEngine.GUILayout.Width (150) );
				UnityEngine.GUILayout.EndHorizontal ();
				UnityEngine.GUILayout.Space (5);
			}
			
			UnityEngine.GUILayout.EndVertical();
			UnityEngine.GUILayout.EndHorizontal();	
				
			UnityEngine.GUILayout.EndScrollView();						// End the scrollview window
			
			UnityEngine.GUILayout.Space (10);
			
			UnityEngine.GUILayout.BeginHorizontal ();
			if( selectSaveFile )											// if we're choosing a file to save to
			{
				// Copies the picked row's name into the field once per change of fileChoice, so
				// picking an old save fills its name in for overwriting. Both checks guard
				// choices[fileChoice] against an empty list.
				if( LoadSaveGame.choices != null && LoadSaveGame.choices.Length > 0 
					&& LoadSaveGame.lastFileChoice != LoadSaveGame.fileChoice )
				{
					LoadSaveGame.saveField = LoadSaveGame.choices[LoadSaveGame.fileChoice].PrettyName;
					LoadSaveGame.lastFileChoice = LoadSaveGame.fileChoice;
				}
				else if( null == LoadSaveGame.saveField && LoadSaveGame.fileChoice == -1 )
					LoadSaveGame.saveField = "newsave";
				// The field is named so FocusControl can keep keyboard focus on it every pass.
				// Typing goes straight into the name, and the length is capped at 32 characters.
				UnityEngine.GUI.SetNextControlName( "SaveText" );
				LoadSaveGame.saveField = UnityEngine.GUILayout.TextField (LoadSaveGame.saveField, 32, 
					UnityEngine.GUILayout.Width ( LoadSaveGame.dimensions.x - 230 ) );
				UnityEngine.GUI.FocusControl( "SaveText" );
				// Both slash kinds become underscores because the name is later joined to
				// SaveUtil.SavePath. For example "my/save" becomes "my_save", which Save writes as
				// "my_save.wolfquest" inside the save folder.
				LoadSaveGame.saveField = LoadSaveGame.saveField.Replace ("\\", "_");
				LoadSaveGame.saveField = LoadSaveGame.saveField.Replace ("/", "_");
				UnityEngine.GUILayout.Space (10);
				// ChatWindow.chatActive stays true while the name field is up and is set false
				// when the dialog closes through Cancel, Load or Save.
				if( typeof(ChatWindow) != null )
					ChatWindow.chatActive = true;

			}
			
			UnityEngine.GUILayout.FlexibleSpace ();
			// Pressing Escape counts the same as clicking Cancel. Using the event stops other GUI
			// code from reacting to the same key press, and all three dialog flags are cleared so
			// no window stays open.
			if( UnityEngine.GUILayout.Button ("Cancel", UnityEngine.GUILayout.Width (70)  ) 
				|| (UnityEngine.Event.current.keyCode == UnityEngine.KeyCode.Escape 
				&&	UnityEngine.Event.current.type == UnityEngine.EventType.KeyDown) )
			{
				UnityEngine.Event.current.Use();
				LoadSaveGame.selectLoadFile = false;
				LoadSaveGame.selectSaveFile = false;
				LoadSaveGame.areYouSure = false;
				if( typeof(ChatWindow) != null )
					ChatWindow.chatActive = false;
			}
			UnityEngine.GUILayout.Space (15);
			// In load mode, Return or the Load button loads the picked row. With nothing picked
			// (fileChoice -1) the press is ignored and the event is not used.
			if( LoadSaveGame.selectLoadFile && (UnityEngine.GUILayout.Button ("Load", UnityEngine.GUILayout.Width (70) )  	// If we're bringing in a game.
				|| (UnityEngine.Event.current.keyCode == UnityEngine.KeyCode.Return 
				&& UnityEngine.Event.current.type == UnityEngine.EventType.KeyDown) ) ) 				
			{
				if( LoadSaveGame.fileChoice != -1 )
				{
					UnityEngine.Event.current.Use();
					LoadSaveGame.saveDescriptor = LoadSaveGame.choices[fileChoice];
					LoadSaveGame.selectSaveFile = false;
					LoadSaveGame.selectLoadFile = false;			// Make GUIs go away	
					LoadSaveGame.areYouSure = false;
					// An episode 1 format save loaded into episode 2 sets the "Show Tutorials"
					// pref to "True" before the level loads.
					if( LoadSaveGame.saveDescriptor.SaveFormat == WQEpisode.WE_1 
					   && LoadSaveGame.loadTarget == WQEpisode.WE_2 )
					    UnityEngine.PlayerPrefs.SetString ("Show Tutorials", "True");
					
					if( typeof(ChatWindow) != null )
						ChatWindow.chatActive = false;
						
					// Before loading, this closes the options GUI if it is present, turns off the
					// splash GUI and starts QuestAlert's ShowAlert(4). A QuestAlert must exist in
					// the scene for this to work.
					UnityEngine.GameObject options = UnityEngine.GameObject.Find ("Options");
					if( options )
						((OptionsMenu)options.GetComponent (typeof(OptionsMenu))).ToggleGUI ();
					
					Splash s = (Splash)UnityEngine.Object.FindObjectOfType (typeof(Splash));
					if( s )
						s.doGUIStuff = false;

					((QuestAlert)UnityEngine.Object.FindObjectOfType (typeof(QuestAlert))).StartCoroutine 
						( ((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).ShowAlert (4));
					
					// Setting the music object's parent to null makes it a root object, so it is
					// no longer tied to whatever held it.
					UnityEngine.GameObject tm = UnityEngine.GameObject.Find ("Theme-Music");
					if( tm )
						tm.transform.parent = null;
					
					// Windows are cleared before Loader.LoadLevel is given the target episode and
					// the picked descriptor.
					WindowManager.ClearAll ();
					Loader.LoadLevel (LoadSaveGame.loadTarget, LoadSaveGame.saveDescriptor);
				}
			}
			else if( (selectSaveFile && UnityEngine.GUILayout.Button ("Save", UnityEngine.GUILayout.Width (70) )) || 
				(UnityEngine.Event.current.keyCode == UnityEngine.KeyCode.Return && 
						UnityEngine.Event.current.type == UnityEngine.EventType.KeyDown ) )				
			{
				UnityEngine.Event.current.Use();
				// Save is called with the typed name plus the extension, so "newsave" becomes
				// "newsave.wolfquest" and is joined to SaveUtil.SavePath in SaveEpisode1 or
				// SaveEpisode2.
				LoadSaveGame.Save(LoadSaveGame.saveField + ".wolfquest");
				LoadSaveGame.selectSaveFile = false;
                LoadSaveGame.selectLoadFile = false;			// Make GUIs go away		
				LoadSaveGame.areYouSure = false;
				if( typeof(ChatWindow) != null )
					ChatWindow.chatActive = false;
			}
			UnityEngine.GUILayout.Space (15);
			
			// Delete only raises the confirmation flag; AreYouSureWindow removes the file. With no
			// row picked, the click is used but nothing else happens.
			if( selectLoadFile && UnityEngine.GUILayout.Button ("Delete", 
					UnityEngine.GUILayout.Width (70) ) )					// Remove file
			{
				UnityEngine.Event.current.Use();
				if( LoadSaveGame.fileChoice != -1 )
					LoadSaveGame.areYouSure = true;
			}
			
			UnityEngine.GUILayout.FlexibleSpace ();
			
			UnityEngine.GUILayout.EndHorizontal();
		}
	}
	
	/*   Are You Sure?     */
	
	public static void AreYouSureWindow( int 	windowID )
	{
		// choices is null until WindowFunction has drawn once, and the label below indexes it with
		// fileChoice.
		if( null == LoadSaveGame.choices )
		{
			return;
		}
		UnityEngine.GUILayout.Space (30);											// give some space below the titlebar
	
		UnityEngine.GUILayout.Label( "Do you want to remove the game '" 
			+ LoadSaveGame.choices[fileChoice].PrettyName
			+ "'" );
		
		UnityEngine.GUILayout.BeginHorizontal ();
		if( UnityEngine.GUILayout.Button ("Yes" ) )									// Remove the save file
		{
			// Removes PrettyName + ".wolfquest", the same name the save dialog builds from a row's
			// PrettyName, then lowers the flag. The list drops the file on the next WindowFunction
			// pass, when choices is fetched again.
			SaveUtil.Remove( LoadSaveGame.choices[LoadSaveGame.fileChoice].PrettyName + ".wolfquest");
			LoadSaveGame.areYouSure = false;
		}
		UnityEngine.GUILayout.Space (20);
		if( UnityEngine.GUILayout.Button ("No") ) LoadSaveGame.areYouSure = false;	// don't remove it
		UnityEngine.GUILayout.EndHorizontal ();
	
	}
	
	/// <summary>
	/// Places saved carcasses and sets the spawn point from a save before the full load.
	/// LoadEpisode1 and LoadEpisode2 move the player to WolfPlayerSpawn, so if PreLoad runs first,
	/// the position set here reaches the player that way.
	/// </summary>
	public static void PreLoad( SaveDescriptor desc )
	{
		// A new Bounds has zero size; centering it on the spawn and taking in the four fence
		// markers makes it the smallest box holding all five points. Carcasses saved outside that
		// box are not placed.
		UnityEngine.Bounds movementBounds = new UnityEngine.Bounds();
		UnityEngine.GameObject fence = UnityEngine.GameObject.Find ("Outer fence 2k");
		movementBounds.center = UnityEngine.GameObject.Find( "WolfPlayerSpawn" ).transform.position;
		movementBounds.Encapsulate (fence.transform.Find("Back").position);
		movementBounds.Encapsulate (fence.transform.Find("Front").position);
		movementBounds.Encapsulate (fence.transform.Find("Left").position);
		movementBounds.Encapsulate (fence.transform.Find("Right").position);
		
		UnityEngine.MonoBehaviour.print ("Pre-loading saved data from: " + desc.SaveName + " at " + UnityEngine.Time.time );
		UnityEngine.Transform trans = UnityEngine.GameObject.Find ("WolfPlayerSpawn").transform;
		
		if( desc.SaveFormat == WQEpisode.WE_1 )
		{
			// Episode 1 format saves are read through SaveGameFacade; the else branch reads
			// episode 2 format through SaveGameFacade2.
			SaveGameFacade readSave = SaveGameFacade.ReadSave( desc.Path+desc.SaveName, true );
			
			// MissionFSM.main is set only when a MissionFSM is in the scene. If none is found this
			// just prints, and PlaceCarcass below runs anyway.
			if( null == (MissionFSM)UnityEngine.Object.FindObjectOfType (typeof(MissionFSM)) )
				UnityEngine.MonoBehaviour.print ("Can't find Mission Manager" );
			else
				MissionFSM.main = (MissionFSM)UnityEngine.Object.FindObjectOfType (typeof(MissionFSM));
			
			foreach( SaveGameFacade.Carcass curcass in readSave.carcasses)
			{
				if( movementBounds.Contains (curcass.location ) ) 
					MissionFSM.PlaceCarcass ( curcass.location, curcass.foodValue );
			}
			if( LoadSaveGame.loadTarget != WQEpisode.WE_2 ) // Gone by ep2
			{
				trans.position 	 = readSave.pcData.wolf.location;
				trans.rotation = readSave.pcData.wolf.rotation;
			}
		}
		else 												// ep2 save
		{
			// For an episode 2 save, Ep2MissionManager is shut down before the save is read and
			// carcasses are placed.
			Ep2MissionManager.Shutdown( );
			SaveGameFacade2 readSave = SaveGameFacade2.ReadSave( desc.Path+desc.SaveName, true );
			
			if( null == (MissionFSM)UnityEngine.Object.FindObjectOfType (typeof(MissionFSM)) )
				UnityEngine.MonoBehaviour.print ("Can't find Mission Manager" );
			else
				MissionFSM.main = (MissionFSM)UnityEngine.Object.FindObjectOfType (typeof(MissionFSM));
			
			foreach( SaveGameFacade2.Carcass curcass in readSave.carcasses)
			{
				if( movementBounds.Contains (curcass.location ) ) 
					MissionFSM.PlaceCarcass ( curcass.location, curcass.foodValue );
			}
			// Episode 2 format saves always move the spawn point, unlike the episode 1 branch,
			// which skips it when loading into episode 2.
			trans.position 	 = readSave.pcData.wolf.location;
			trans.rotation = readSave.pcData.wolf.rotation;
		}
	}
	
	/*     Load Episodes     */
	
	// Load Ep1

	public static void LoadEpisode1( SaveDescriptor sd )
	{
		// From here on IntPref, FloatPref and StringPref read the SAVED_ keys written below, so a
		// later save takes the loaded wolf's traits and not the profile's.
		LoadSaveGame.loadedFlag = LoadSaveGame.loadedString; // don't want to write over their names in the profile
		UnityEngine.MonoBehaviour.print ("Loading saved data from: '" + sd.SaveName + "' at " + UnityEngine.Time.time );
		SaveGameFacade readSave = SaveGameFacade.ReadSave( sd.Path+sd.SaveName );
	
		UnityEngine.Bounds movementBounds = new UnityEngine.Bounds();
		UnityEngine.GameObject fence = UnityEngine.GameObject.Find ("Outer fence 2k");
		movementBounds.center = UnityEngine.GameObject.Find( "WolfPlayerSpawn" ).transform.position;
		movementBounds.Encapsulate (fence.transform.Find("Back").position);
		movementBounds.Encapsulate (fence.transform.Find("Front").position);
		movementBounds.Encapsulate (fence.transform.Find("Left").position);
		movementBounds.Encapsulate (fence.transform.Find("Right").position);

		// The player is first put at WolfPlayerSpawn, which PreLoad may have moved to the saved
		// position.
		Physiology phys = (Physiology)WolfWalker.singleton.GetComponent (typeof(Physiology));
		
		UnityEngine.Transform trans = UnityEngine.GameObject.Find ("WolfPlayerSpawn").transform;
		WolfWalker.singleton.transform.position 	 = trans.position;
		WolfWalker.singleton.transform.rotation 	 = trans.rotation;
		
		// The name is filtered before it is stored anywhere, so NetworkController, the prefs and
		// Physiology all get the same filtered name.
		SaveGameFacade.Wolf wolf = readSave.pcData.wolf;
		
		// if we need to filter names filter the player name here
		if( Lexicon.FilterNamesInSP )
			wolf.name = Lexicon.FilteredName(wolf.name);
		NetworkController.localWolfName = wolf.name;
		// The saved traits go into the SAVED_ pref keys before SetupWolf and SetStatBonuses are
		// called.
		UnityEngine.PlayerPrefs.SetString( LoadSaveGame.loadedString + "Wolf Name", wolf.name );
		UnityEngine.PlayerPrefs.SetInt( LoadSaveGame.loadedString + "Wolf Sex", (int)wolf.sex );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Pelt R", wolf.color.r );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Pelt G", wolf.color.g );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Pelt B", wolf.color.b );
		UnityEngine.PlayerPrefs.SetInt( LoadSaveGame.loadedString + "Wolf Pelt Number", wolf.peltIndex );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Speed", wolf.speed );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Strength", wolf.strength );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Stamina", wolf.stamina );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Size", wolf.size );

		WolfWalker.singleton.SetupWolf() ;
		WolfWalker.singleton.SetStatBonuses () ;
		
		phys.sex = wolf.sex;
		phys.creatureName	= wolf.name;
		phys.health = wolf.health;
		phys.energy = wolf.energy;
		
		/* CURRENT EPISODE = readSave.episode; we do this in Load now */
		Physiology.Experience = readSave.pcData.experience;
		// Experience and the episode 1 stats come straight from the save; the episode is set by
		// Load, not here.
		GlobalStated.PlayerStats.SetEpisode1Stats( readSave.pcData.stats );
		
		if( null != readSave.pcData.mate	)				// We have a mate save
		{
			UnityEngine.MonoBehaviour.print ("Loading mate data...");
			((WolfMeters)UnityEngine.GameObject.Find("Wolf Displays").GetComponent (typeof(WolfMeters))).SetMateStatus (true);
			StrangerWolfTrigger.SetFirstMateFound (true);
			
			SaveGameFacade.MateData mate = readSave.pcData.mate;
			SaveGameFacade.Wolf mwolf 	 = mate.wolf;
			
			// An empty saved name becomes "MyMate" so the mate always has a name to show.
			if( mwolf.name == string.Empty )					// in case there really is an empty wolf set as the
				mwolf.name = "MyMate";							// partner.

			// instantiate a prefab mate
			UnityEngine.GameObject mategob = MissionFSM.main.InstantiateMate( WolfWalker.singleton.transform, trans.position );

			((WolfMeters)UnityEngine.Object.FindObjectOfType (typeof(WolfMeters))).SetMateStatus (true);
			((CompassController)UnityEngine.Object.FindObjectOfType (typeof(CompassController))).RegisterMate (mategob.transform);
			// Both the player's and the mate's WolfFSM are linked to each other, and
			// WolfWalker.mate is what Save checks later to decide whether a mate is saved.
			WolfWalker.singleton.mate = mategob;
	
			// Set up the mate's FSMs
			((WolfFSM)WolfWalker.singleton.GetComponent (typeof(WolfFSM))).Mate = mategob.transform;
			WolfFSM matefsm = (WolfFSM)mategob.GetComponent (typeof(WolfFSM));
			matefsm.Mate = WolfWalker.singleton.transform;

			// Set up the mate wolf here...
			Physiology mp = (Physiology)mategob.GetComponent (typeof(Physiology));
			// If the health left after SetupMate is negative, the mate is reset to full health.
			mp.SetupMate ((Physiology)WolfWalker.singleton.GetComponent (typeof(Physiology)), mwolf.name, 
						 mwolf.health, mwolf.energy);
			if( mp.health < 0 ) mp.health = mp.maxHealth;
			
			// The filter runs after SetupMate, so only the displayed name uses the filtered form.
			if( Lexicon.FilterNamesInSP )						// filter the names
				mwolf.name = Lexicon.FilteredName (mwolf.name);
			((PlayerNameDisplay)mategob.GetComponent (typeof(PlayerNameDisplay))).SetDisplayName( mwolf.name );
		
			// Set the color
			WolfPelts peltController = (WolfPelts)mategob.GetComponentInChildren (typeof(WolfPelts));
			peltController.SetPeltColor (mwolf.color, mategob.transform);
			peltController.SetPeltTexture (mwolf.peltIndex, mategob.transform);
			
			mategob.BroadcastMessage ("SetMate", WolfWalker.singleton.transform );	// tell the mate to start playing!
			
		
			UnityEngine.MonoBehaviour.print( "Loaded mate: " + ((Physiology)mategob.GetComponent (typeof( Physiology ))).creatureName );
		}
		else
		{
			UnityEngine.MonoBehaviour.print ("No mate found");
			((WolfMeters)UnityEngine.GameObject.Find("Wolf Displays").GetComponent (typeof(WolfMeters))).SetMateStatus (false);
			StrangerWolfTrigger.SetFirstMateFound (false);
		}

		// Each scene trigger takes its counts from the saved entry whose triggerName matches its
		// pack prefab's name. If several entries match, the last one wins; triggers with no match
		// keep their current values.
		StrangerWolfTrigger[] swts = (StrangerWolfTrigger[])UnityEngine.Object.FindObjectsOfType (typeof(StrangerWolfTrigger));
		foreach( StrangerWolfTrigger swt in swts )
		{
			foreach( SaveGameFacade.StrangerStatistics sst in readSave.pcData.npcsMetData )
				if( sst.triggerName == swt.npcPackPrefab.gameObject.name )
				{
					swt.SetNPCsMet( sst.npcsMet ); 
					swt.SetDispersalThreshold( sst.dispersalThreshold );
				}
		}

        // Restores which stranger wolves are dead. Entries whose pack object is not in the scene
        // are skipped.
        foreach (SaveGameFacade.StrangerWolf sw in readSave.strangerWolves)
        {
			UnityEngine.GameObject packObject = UnityEngine.GameObject.Find( sw.packName );
			if( packObject )
			{
				NPCPackDefinition npd = (NPCPackDefinition)packObject.GetComponent( typeof (NPCPackDefinition));
				NPCWolfDefinition npcw = npd.GetMemberByName( sw.name );
				npcw.isDead = !sw.isAlive; 
			}
        }	
    }

    /*
     *      EPISODE 2
     */
	
	public static void InitEp2( SaveDescriptor sd )
	{
		LoadSaveGame.saveDescriptor = sd;
        LoadSaveGame.selectSaveFile = false;
        LoadSaveGame.selectLoadFile = false;
	}
	
	/// <summary>
	/// Follows LoadEpisode1 step by step and also restores food, the final-journey flag, den,
	/// territory, pups and mission status from the episode 2 format.
	/// </summary>
	public static void LoadEpisode2( SaveDescriptor sd )
	{
		LoadSaveGame.loadedFlag = LoadSaveGame.loadedString; // don't want to write over their names in the profile
		UnityEngine.MonoBehaviour.print ("Loading ep2 saved data from: '" + sd.SaveName + "' at " + UnityEngine.Time.time );
		SaveGameFacade2 readSave = SaveGameFacade2.ReadSave( sd.Path+sd.SaveName );
	
		UnityEngine.Bounds movementBounds = new UnityEngine.Bounds();
		UnityEngine.GameObject fence = UnityEngine.GameObject.Find ("Outer fence 2k");
		movementBounds.center = UnityEngine.GameObject.Find( "WolfPlayerSpawn" ).transform.position;
		movementBounds.Encapsulate (fence.transform.Find("Back").position);
		movementBounds.Encapsulate (fence.transform.Find("Front").position);
		movementBounds.Encapsulate (fence.transform.Find("Left").position);
		movementBounds.Encapsulate (fence.transform.Find("Right").position);

		// The player is looked up by the "Player" tag when the singleton is not set yet.
		if( null == WolfWalker.singleton )
			WolfWalker.singleton = (WolfWalker)UnityEngine.GameObject.FindWithTag ("Player").GetComponent (typeof(WolfWalker));
	
		Physiology phys = (Physiology)WolfWalker.singleton.GetComponent (typeof(Physiology));
		
		UnityEngine.Transform trans = UnityEngine.GameObject.Find ("WolfPlayerSpawn").transform;
		WolfWalker.singleton.transform.position 	 = trans.position;
		WolfWalker.singleton.transform.rotation 	 = trans.rotation;
		
		SaveGameFacade2.Wolf wolf = readSave.pcData.wolf;
		
		// if we need to filter names filter the player name here
		if( Lexicon.FilterNamesInSP )
			wolf.name = Lexicon.FilteredName(wolf.name);
		NetworkController.localWolfName = wolf.name;
		UnityEngine.PlayerPrefs.SetString( LoadSaveGame.loadedString + "Wolf Name", wolf.name );
		UnityEngine.PlayerPrefs.SetInt( LoadSaveGame.loadedString + "Wolf Sex", (int)wolf.sex );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Pelt R", wolf.color.r );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Pelt G", wolf.color.g );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Pelt B", wolf.color.b );
		UnityEngine.PlayerPrefs.SetInt( LoadSaveGame.loadedString + "Wolf Pelt Number", wolf.peltIndex );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Speed", wolf.speed );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Strength", wolf.strength );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Stamina", wolf.stamina );
		UnityEngine.PlayerPrefs.SetFloat( LoadSaveGame.loadedString + "Wolf Size", wolf.size );

		WolfWalker.singleton.SetupWolf() ;
		WolfWalker.singleton.SetStatBonuses () ;
		
		phys.sex = wolf.sex;
		phys.creatureName	= wolf.name;
		phys.health = wolf.health;
		phys.energy = wolf.energy;
		// wfsm is reused below to link the player to the mate.
		WolfFSM wfsm = (WolfFSM)WolfWalker.singleton.GetComponent (typeof(WolfFSM));
		wfsm.ExtraFood = wolf.extraFood;
		WolfWalker.singleton.startFinalJourneyMissionOnHowl = wolf.startFinalJourneyMissionOnHowl;
		
		/* CURRENT EPISODE = readSave.episode; we do this in Load now */
		Physiology.Experience = readSave.pcData.experience;
		
		/* Missions Manager */
		Ep2MissionManager.RegisteredDen = readSave.den;
		
		/* Territory Manager */
		DenTerritory.SaveData = readSave.pcData.ep2Territory;
		GlobalStated.PlayerStats.SetEpisode2Stats( readSave.pcData.stats );
		
		if( null != readSave.pcData.mate	)				// We have a mate save
		{
			UnityEngine.MonoBehaviour.print ("Loading mate data...");
			((WolfMeters)UnityEngine.GameObject.Find("Wolf Displays").GetComponent (typeof(WolfMeters))).SetMateStatus (true);
			StrangerWolfTrigger.SetFirstMateFound (true);
			
			SaveGameFacade2.MateData mate = readSave.pcData.mate;
			SaveGameFacade2.Wolf mwolf 	 = mate.wolf;
			
			if( mwolf.name == string.Empty )					// in case there really is an empty wolf set as the
				mwolf.name = "MyMate";							// partner. don't think this is an issue but check it.
				
			// instantiate a prefab mate
			UnityEngine.GameObject mategob = MissionFSM.main.InstantiateMate( WolfWalker.singleton.transform, trans.position );

			((WolfMeters)UnityEngine.Object.FindObjectOfType (typeof(WolfMeters))).SetMateStatus (true);
			((CompassController)UnityEngine.Object.FindObjectOfType (typeof(CompassController))).RegisterMate (mategob.transform);
			WolfWalker.singleton.mate = mategob;
	
			// Set up the mate's FSMs
			wfsm.Mate = mategob.transform;
			WolfFSM matefsm = (WolfFSM)mategob.GetComponent (typeof(WolfFSM));
			matefsm.Mate = WolfWalker.singleton.transform;

			// Set up the mate wolf here...
			Physiology mp = (Physiology)mategob.GetComponent (typeof(Physiology));
			mp.SetupMate ((Physiology)WolfWalker.singleton.GetComponent (typeof(Physiology)), mwolf.name, 
						 mwolf.health, mwolf.energy);
			if( mp.health < 0 ) mp.health = mp.maxHealth;

			if( Lexicon.FilterNamesInSP )						// filter the names
				mwolf.name = Lexicon.FilteredName (mwolf.name);
			((PlayerNameDisplay)mategob.GetComponent (typeof(PlayerNameDisplay))).SetDisplayName( mwolf.name );
		
			// Set the color
			WolfPelts peltController = (WolfPelts)mategob.GetComponentInChildren (typeof(WolfPelts));
			peltController.SetPeltColor (mwolf.color, mategob.transform);
			peltController.SetPeltTexture (mwolf.peltIndex, mategob.transform);
			
			mategob.BroadcastMessage ("SetMate", WolfWalker.singleton.transform );	// tell the mate to start playing!
		
			UnityEngine.MonoBehaviour.print( "Loaded mate: " + ((Physiology)mategob.GetComponent (typeof( Physiology ))).creatureName );
		}
		else
		{
			UnityEngine.MonoBehaviour.print ("No mate found");
			((WolfMeters)UnityEngine.GameObject.Find("Wolf Displays").GetComponent (typeof(WolfMeters))).SetMateStatus (false);
			StrangerWolfTrigger.SetFirstMateFound (false);
		}
		
		// Pups are handed to PuppyManager as saved; SaveEpisode2 writes them back only when
		// PuppyManager.SaveData is not null.
		PuppyManager.SaveData = readSave.pups;
		
		StrangerWolfTrigger[] swts = (StrangerWolfTrigger[])UnityEngine.Object.FindObjectsOfType (typeof(StrangerWolfTrigger));
		foreach( StrangerWolfTrigger swt in swts )
		{
			foreach( SaveGameFacade2.StrangerStatistics sst in readSave.pcData.npcsMetData )
				if( sst.triggerName == swt.npcPackPrefab.gameObject.name )
				{
					swt.SetNPCsMet( sst.npcsMet ); 
					swt.SetDispersalThreshold( sst.dispersalThreshold );
				}
		}
		
        foreach (SaveGameFacade2.StrangerWolf sw in readSave.strangerWolves)
        {
			UnityEngine.GameObject packObject = UnityEngine.GameObject.Find( sw.packName );
			if( packObject )
			{
				NPCPackDefinition npd = (NPCPackDefinition)packObject.GetComponent( typeof (NPCPackDefinition));
				NPCWolfDefinition npcw = npd.GetMemberByName( sw.name );
				npcw.isDead = !sw.isAlive; 
			}
        }	
		
		// Mission status is restored last, after everything else from the save.
		Ep2MissionManager.EncodedMissionStatus = readSave.missionStatus;
	}
	
	/// <summary>
	/// Sets the current episode, then picks a loader by SaveFormat and not by the target. An
	/// episode 1 format save loaded into episode 2 still goes through LoadEpisode1.
	/// </summary>
	public static void Load( SaveDescriptor sd )							// Loads the corresponding wolf
	{
		// Both branches leave CurrentEpisode equal to loadTarget, since the first runs only when
		// loadTarget is WE_2.
		if( sd.Episode == WQEpisode.WE_2		// if we're in ep2
			 && LoadSaveGame.loadTarget == WQEpisode.WE_2 )						// and need to load ep2 save 
		{
			GlobalStated.CurrentEpisode = WQEpisode.WE_2;
		}
		else
			GlobalStated.CurrentEpisode = LoadSaveGame.loadTarget;
		
		// Any format other than WE_1 or WE_2 loads nothing and only prints; SetExp is still called
		// afterwards.
		WQEpisode loadep = sd.SaveFormat;
		
		if( loadep == WQEpisode.WE_1 )
		{
			UnityEngine.MonoBehaviour.print ("Load ep1 "+sd.SaveName);
			LoadEpisode1( sd );
		}
		else if( loadep == WQEpisode.WE_2 )
		{
			UnityEngine.MonoBehaviour.print ("Load ep2 "+sd.SaveName);
		 	LoadEpisode2( sd );
		}
		else
			UnityEngine.MonoBehaviour.print ("NO EPISODE");
		((WolfMeters)UnityEngine.Object.FindObjectOfType (typeof(WolfMeters))).SetExp ();
	}
	
	/*    Save out an ep1 game    */
	
	public static void SaveEpisode1( string nm )
	{
		SaveGameFacade save = SaveGameFacade.NewSave( SaveUtil.SavePath + nm );
		
		Physiology playerPhys 	= (Physiology)WolfWalker.singleton.GetComponent (typeof(Physiology));
		
		save.pcData = new SaveGameFacade.PCData();

		// Wolf portion
		SaveGameFacade.Wolf wolf = new SaveGameFacade.Wolf();
		wolf.location 	= WolfWalker.singleton.transform.position;
		wolf.rotation	= WolfWalker.singleton.transform.rotation;
		wolf.sex 		= playerPhys.sex;
		wolf.name		= playerPhys.creatureName;
		wolf.health 	= playerPhys.health;
		wolf.energy		= playerPhys.energy;
		save.pcData.wolf = wolf;
		save.pcData.experience = Physiology.Experience;

		// bring in from profile
		wolf.name 		= LoadSaveGame.StringPref ("Wolf Name", string.Empty);
		if( Lexicon.FilterNamesInSP )
			wolf.name 		= Lexicon.FilteredName( wolf.name );
		wolf.sex		= (Sex)LoadSaveGame.IntPref ("Wolf Sex", 0);
		wolf.color.r 	= LoadSaveGame.FloatPref ("Wolf Pelt R", .5f);
		wolf.color.g 	= LoadSaveGame.FloatPref ("Wolf Pelt G", .5f);
		wolf.color.b 	= LoadSaveGame.FloatPref ("Wolf Pelt B", .5f);
		wolf.peltIndex  = LoadSaveGame.IntPref ("Wolf Pelt Number", 0);
		wolf.speed		= LoadSaveGame.FloatPref ("Wolf Speed", .5f);
		wolf.strength 	= LoadSaveGame.FloatPref ("Wolf Strength", .5f);
		wolf.stamina	= LoadSaveGame.FloatPref ("Wolf Stamina", .5f);
		wolf.size		= LoadSaveGame.FloatPref ("Wolf Size", .5f);
		
		save.pcData.stats = GlobalStated.PlayerStats.Episode1Stats();
		
		// A mate section is written only when WolfWalker has a mate object; otherwise pcData.mate
		// is left as PCData created it.
		if( WolfWalker.singleton.mate )
		{
			// Handle the mate section here
			Physiology matePhys = (Physiology)WolfWalker.singleton.mate.GetComponent( typeof(Physiology));
			SaveGameFacade.Wolf mateWolf = new SaveGameFacade.Wolf();
			mateWolf.location 	= matePhys.transform.position;
			mateWolf.rotation 	= matePhys.transform.rotation;
			mateWolf.sex 		= matePhys.sex;
			mateWolf.name 		= matePhys.creatureName;
			mateWolf.health		= matePhys.health;
			mateWolf.energy		= matePhys.energy;
			WolfPelts peltController = (WolfPelts)matePhys.GetComponentInChildren (typeof(WolfPelts));
			mateWolf.peltIndex 	=  peltController.peltIndex;
			mateWolf.color 		=  peltController.peltColor;
		
			SaveGameFacade.MateData md = new SaveGameFacade.MateData();
			md.wolf = mateWolf;
			save.pcData.mate = md;
		}
		
		// A carcass with a parent is stored at the parent's position and one without a parent at
		// its own. PreLoad later places each one only if it falls inside the fence bounds.
		SaveGameFacade.Carcass carcass;
		System.Collections.ArrayList cl = new System.Collections.ArrayList();
		Carcass[] foodSrcs = (Carcass[])UnityEngine.Object.FindObjectsOfType(typeof(Carcass));
		foreach (Carcass food in foodSrcs)
		{
			carcass = new SaveGameFacade.Carcass();
			if( food.transform.parent )
				carcass.location = food.transform.parent.position; 
			else
				carcass.location = food.transform.position;
			carcass.foodValue = food.foodPoints;
			cl.Add( carcass );
		}
		save.carcasses = cl;
		
		// One entry per StrangerWolfTrigger in the scene, keyed by its pack prefab's name, which
		// is the key LoadEpisode1 and LoadEpisode2 match on.
		StrangerWolfTrigger[] swts = (StrangerWolfTrigger[])UnityEngine.Object.FindObjectsOfType (typeof(StrangerWolfTrigger));
		foreach( StrangerWolfTrigger swt in swts )
		{
			SaveGameFacade.StrangerStatistics ss = new SaveGameFacade.StrangerStatistics();
			ss.triggerName = swt.npcPackPrefab.gameObject.name;
			ss.npcsMet 	   = swt.GetNPCsMet( );
			ss.dispersalThreshold = swt.GetDispersalThreshold();
			save.pcData.npcsMetData.Add (ss);
		}
		
		// Every member of every pack is stored with its pack's object name, which the loaders pass
		// to GameObject.Find to get the pack back.
		NPCPackDefinition[] p = (NPCPackDefinition[])UnityEngine.Object.FindObjectsOfType (typeof(NPCPackDefinition));

		System.Collections.ArrayList m = new System.Collections.ArrayList();
		foreach( NPCPackDefinition pack in p )
		{
			foreach( NPCWolfDefinition npc in pack.packMembers)
			{
				if( !npc ) UnityEngine.MonoBehaviour.print ("No member here!");
				SaveGameFacade.StrangerWolf sw = new SaveGameFacade.StrangerWolf();
				sw.packName = pack.gameObject.name;
				sw.name 	= npc.gameObject.name;
				sw.isAlive  = !npc.isDead;
				m.Add (sw);
			}
		}
		save.strangerWolves =  m;
		
		save.Persist();
	}

    /*
     *      Save an ep2 game
     */
	
	public static void SaveEpisode2( string nm )
	{
		SaveGameFacade2 save = SaveGameFacade2.NewSave( SaveUtil.SavePath + nm );
		
		save.episode = WQEpisode.WE_2;
		Physiology playerPhys 	= (Physiology)WolfWalker.singleton.GetComponent (typeof(Physiology));
		
		save.pcData = new SaveGameFacade2.PCData();

		// Wolf portion
		SaveGameFacade2.Wolf wolf = new SaveGameFacade2.Wolf();
		wolf.location 	= WolfWalker.singleton.transform.position;
		wolf.rotation	= WolfWalker.singleton.transform.rotation;
		wolf.sex 		= playerPhys.sex;
		wolf.name		= playerPhys.creatureName;
		wolf.health 	= playerPhys.health;
		wolf.energy		= playerPhys.energy;
		
		WolfFSM wfsm = (WolfFSM)WolfWalker.singleton.GetComponent (typeof(WolfFSM));
		wolf.extraFood 	= wfsm.ExtraFood;
		wolf.startFinalJourneyMissionOnHowl = WolfWalker.singleton.startFinalJourneyMissionOnHowl;
		save.pcData.wolf = wolf;

		// Mission portions
		save.pcData.experience = Physiology.Experience;
		
		// Territory portion
		save.pcData.ep2Territory = DenTerritory.SaveData;

		// bring in from profile
		wolf.name 		= LoadSaveGame.StringPref ("Wolf Name", string.Empty);
		if( Lexicon.FilterNamesInSP )
			wolf.name 		= Lexicon.FilteredName( wolf.name );
		wolf.sex		= (Sex)LoadSaveGame.IntPref ("Wolf Sex", 0);
		wolf.color.r 	= LoadSaveGame.FloatPref ("Wolf Pelt R", .5f);
		wolf.color.g 	= LoadSaveGame.FloatPref ("Wolf Pelt G", .5f);
		wolf.color.b 	= LoadSaveGame.FloatPref ("Wolf Pelt B", .5f);
		wolf.peltIndex  = LoadSaveGame.IntPref ("Wolf Pelt Number", 0);
		wolf.speed		= LoadSaveGame.FloatPref ("Wolf Speed", .5f);
		wolf.strength 	= LoadSaveGame.FloatPref ("Wolf Strength", .5f);
		wolf.stamina	= LoadSaveGame.FloatPref ("Wolf Stamina", .5f);
		wolf.size		= LoadSaveGame.FloatPref ("Wolf Size", .5f);
		
		save.pcData.stats = GlobalStated.PlayerStats.Episode2Stats();
		
		if( WolfWalker.singleton.mate )
		{
			// Handle the mate section here
			Physiology matePhys = (Physiology)WolfWalker.singleton.mate.GetComponent( typeof(Physiology));
			SaveGameFacade2.Wolf mateWolf = new SaveGameFacade2.Wolf();
			mateWolf.location 	= matePhys.transform.position;
			mateWolf.rotation 	= matePhys.transform.rotation;
			mateWolf.sex 		= matePhys.sex;
			mateWolf.name 		= matePhys.creatureName;
			mateWolf.health		= matePhys.health;
			mateWolf.energy		= matePhys.energy;
			WolfPelts peltController = (WolfPelts)matePhys.GetComponentInChildren (typeof(WolfPelts));
			mateWolf.peltIndex 	=  peltController.peltIndex;
			mateWolf.color 		=  peltController.peltColor;
		
			SaveGameFacade2.MateData md = new SaveGameFacade2.MateData();
			md.wolf = mateWolf;
			save.pcData.mate = md;
		}
		
		// When PuppyManager.SaveData is null, pups is left as NewSave made it, and nothing is
		// logged.
		if( null != PuppyManager.SaveData ) // save out the names of the pups if we are programmed to
		{
			save.pups   = PuppyManager.SaveData;
			
			UnityEngine.Debug.Log ("Saving data for " + save.pups.Count + " pups");
			
			foreach( SaveGameFacade2.Wolf w in save.pups )
			{
				UnityEngine.Debug.Log ("Pup: " + w.name);				
			}
		}
		
		SaveGameFacade2.Carcass carcass;
		System.Collections.ArrayList cl = new System.Collections.ArrayList();
		Carcass[] foodSrcs = (Carcass[])UnityEngine.Object.FindObjectsOfType(typeof(Carcass));
		foreach (Carcass food in foodSrcs)
		{
			carcass = new SaveGameFacade2.Carcass();
			if( food.transform.parent )
				carcass.location = food.transform.parent.position; 
			else
				carcass.location = food.transform.position;
			carcass.foodValue = food.foodPoints;
			cl.Add( carcass );
		}
		save.carcasses = cl;
		
		StrangerWolfTrigger[] swts = (StrangerWolfTrigger[])UnityEngine.Object.FindObjectsOfType (typeof(StrangerWolfTrigger));
		foreach( StrangerWolfTrigger swt in swts )
		{
			SaveGameFacade2.StrangerStatistics ss = new SaveGameFacade2.StrangerStatistics();
			ss.triggerName = swt.npcPackPrefab.gameObject.name;
			ss.npcsMet 	   = swt.GetNPCsMet( );
			ss.dispersalThreshold = swt.GetDispersalThreshold();
			save.pcData.npcsMetData.Add (ss);
		}
		
		NPCPackDefinition[] p = (NPCPackDefinition[])UnityEngine.Object.FindObjectsOfType (typeof(NPCPackDefinition));

		System.Collections.ArrayList m = new System.Collections.ArrayList();
		foreach( NPCPackDefinition pack in p )
		{
			foreach( NPCWolfDefinition npc in pack.packMembers)
			{
				if( !npc ) UnityEngine.MonoBehaviour.print ("No member here!");
				SaveGameFacade2.StrangerWolf sw = new SaveGameFacade2.StrangerWolf();
				sw.packName = pack.gameObject.name;
				sw.name 	= npc.gameObject.name;
				sw.isAlive  = !npc.isDead;
				m.Add (sw);
			}
		}
		save.strangerWolves =  m;
		
		// Save the den
		save.den = Ep2MissionManager.RegisteredDen;
		save.missionStatus = Ep2MissionManager.EncodedMissionStatus;
		save.Persist();
	}
	
	/// <summary>
	/// Writes episode 2 format only when the player has a mate and the current episode is not WE_1.
	/// In episode 2 without a mate, the save is written in episode 1 format.
	/// </summary>
	public static void Save( string nm )															// Respond to save file choice
	{
		if( WolfWalker.singleton.mate && GlobalStated.CurrentEpisode != WQEpisode.WE_1 )		// write out in ep2 format
		{
			UnityEngine.MonoBehaviour.print ("Saving episode 2 format to "+nm);
			// An exception while writing episode 2 format is logged and passed on, as episode 1
			// saving passes it on, so the dialog stays open instead of closing as if saved.
			try
			{
				LoadSaveGame.SaveEpisode2( nm );
			}
			catch (Exception)
			{
				UnityEngine.MonoBehaviour.print ("Error saving ep2 format for "+nm);
				throw;
			}
		}
		else						// Or write in ep1 format
		{ 
			UnityEngine.MonoBehaviour.print ("Saving episode 1 format to "+nm);
			LoadSaveGame.SaveEpisode1( nm );
		}
	}

}
