/*
 * Runs multiplayer sessions on Unity's legacy networking. It covers hosting, registering with the
 * master server, joining a listed host, spawning the local wolf and reacting to connects and
 * disconnects. One instance is kept across level loads and held in the static main; the static
 * methods cast main to reach shared state such as the cached local player and the registration
 * flags. Hosting and joining both set static fields and then load the main level, and
 * OnLevelWasLoaded branches on startServer and GlobalState.DoNetworking to create the server wolf,
 * connect the client or spawn an offline wolf. Game settings reach clients as a
 * semicolon-separated comment string built by EncodeGameParams and parsed in
 * StartClientConnection.
 */
using UnityEngine;
using System.Collections;

[ System.Serializable ]
public class NetworkController : MonoBehaviour {

	//================================================================================
	// Static Functions
	//================================================================================
	
	public static bool IsLocalPlayer ( Transform t ) {
		// A transform counts as local only if it is tagged "Player" and either networking is off
		// or its network view belongs to this peer. Offline, every tagged wolf qualifies.
		return ( t.tag == "Player" ) && ( ( !GlobalState.DoNetworking ) || ( t.networkView.isMine ) ) ;
	} // IsLocalPlayer

	/// <summary>
	/// Returns the cached local player on main, and on a miss scans every "Player"-tagged object.
	/// The loop does not stop at the first match, so the last local match is cached. It returns
	/// null if none is found, and main must already be set.
	/// </summary>
	public static Transform GetLocalPlayer ( ) {
		if ( ! ( (NetworkController) main ).localPlayer ) {
			GameObject[] wolves = GameObject.FindGameObjectsWithTag("Player") ;
			for ( int i = 0 ; i < wolves.Length ; ++i ) {
				if ( IsLocalPlayer( wolves[i].transform ) ) {
					( (NetworkController) main ).localPlayer = wolves[i].transform ;
				} // if local wolf
			} // for each wolf
		} // if no localPlayer has been alloted
		return ( (NetworkController) main ).localPlayer ;
	} // GetLocalPlayer

	//================================================================================
	// Variables
	//================================================================================
	public GameObject	wolfGhost ;
	public GameObject	wolfMate ;
	public PuppyFSM		wolfPup ;
	/// <summary>
	/// Cached local wolf transform, cleared on each handled level load. CreateNetworkWolf sets it,
	/// and so do the lookups in GetLocalPlayer and DistanceFromLocalPlayer.
	/// </summary>
	private Transform	localPlayer ;
	private GameObject	oldClientWolf	; // if a client gets a new wolf how do we destroy the old one
	public static string gameName ;
	/// <summary>
	/// Seconds between master server registrations in ReRegister; with the default 120 the host
	/// re-registers every two minutes.
	/// </summary>
	public int 			registerMSFrequencyInSecs = 120 ;
	private bool 		doRegistration ;
	private int 		registrationStops ; // counts StopRegister calls, so a loop from before a stop ends
	public int 			maxPlayers ;
    public static string password = string.Empty;
	public static string localWolfName	;
	public static HostData hostData ;
	public static bool	privateFlag ; // if true, don't publish username with game passed to master list
	public static bool	startServer	; // special flag for registering servers

	/// <summary>
	/// Seconds used as both the initial delay and the repeat period when ManageEntities is
	/// scheduled with InvokeRepeating.
	/// </summary>
	private float 		entityManagementInterval = 0.5f ;
	/// <summary>
	/// Distance in world units from the local player beyond which an entity's renderer and
	/// animation are switched off by ManageEntities.
	/// </summary>
	private float 		inactiveThreshold = 100 ;
	public bool			runServerOffline ;
	private ChatWindow	chat ;
	/// <summary>
	/// One-shot flag: the next OnLevelWasLoaded clears it and returns without doing anything else.
	/// </summary>
	private bool		ignoreLoad ;
	/// <summary>
	/// Seconds after Network.Connect before TimeoutCheck runs to see whether the client finished
	/// joining.
	/// </summary>
	public float 		clientFailTimeout = 20 ;

	/// <summary>
	/// Held as object and cast to GameObject where used; PrintLine looks it up again by name
	/// whenever the cast yields nothing.
	/// </summary>
	private object		phraseChatGO ;

	public static string lexiconBundleName = "WolfQuest_2_0_0" ;
	public static string gameType = "WolfQuest 2.5" ;
	/// <summary>
	/// Level index that counts as the game level: OnLevelWasLoaded tests lvl against it, and a
	/// client may replace it with the host's loc: value.
	/// </summary>
	public static int mainGameLevel = DemoLevels.teaser_level ;

	/// <summary>
	/// Maps a player's IP address string to the wolf name from OnRegisterClientData, so
	/// OnPlayerDisconnected can name who left.
	/// </summary>
	private Hashtable 	playerNames = new Hashtable() ;

	/// <summary>
	/// Singleton instance typed as object; static members cast it to NetworkController, and Start
	/// and OnLevelWasLoaded decide which instance it holds.
	/// </summary>
	public static object main ;

	private MissionFSM 	mission ;
	public string 		statsURL = "http://stats.example/getstats.php" ;
    private int 		playerCount; // Denotes number of connected players in current game session.
	/// <summary>
	/// Last connection failure seen by OnFailedToConnect. OnConnectedToServer resets it to NoError.
	/// </summary>
	private NetworkConnectionError lastError ;

	//================================================================================
	// Internal Methods
	//================================================================================
	//--------------------------------------------------------------------------------
	public float 	DistanceFromLocalPlayer ( Vector3 pos ) {
		// With a cached local player this is the straight-line distance. Otherwise it tries to
		// find and cache the local wolf for later calls.
		if ( localPlayer ) {
			return ( pos - localPlayer.position ).magnitude ;
		} else {
			GameObject[] wolves = GameObject.FindGameObjectsWithTag("Player") ;
			for ( int i = 0 ; i < wolves.Length ; ++i ) {
				if ( IsLocalPlayer( wolves[i].transform ) ) {					
					( (NetworkController) main ).localPlayer = wolves[i].transform ;
				} // if local wolf
			} // for each wolf
			// Until the local player is found the distance reads 0, so ManageEntities treats every
			// entity as near and keeps it enabled.
			return 0 ;
		} // if localPlayer has not been set
	} // DistanceFromLocalPlayer 

	//--------------------------------------------------------------------------------
	public void 	StartServer ( ) {
		// Parameterless host start: it removes the WolfWalker singleton's object, then opens a
		// server with a fixed limit of 3 connections.
		Destroy( WolfWalker.singleton.gameObject ) ;
		// NAT punch-through is requested only when the machine has no public address.
		bool useNat = ! Network.HavePublicAddress() ;
		Network.InitializeServer( 3, 38038, useNat ) ;
		// This will be ignored if the host has a Public IP		
		MasterServer.RegisterHost( "WolfQuest_test", "Test game", EncodeGameParams() ) ;
	} // StartServer

	//--------------------------------------------------------------------------------
	public IEnumerator ReRegister ( string gameType, string gameName, string parameters ) {
		// The loop reads the flag and the stop count on main, so a StopRegister call on main ends
		// it after the current wait, even when a later StartRegister sets the flag again.
		int stops = ( (NetworkController) main ).registrationStops ;
		while ( ( (NetworkController) main ).doRegistration && stops == ( (NetworkController) main ).registrationStops ) {
			MasterServer.RegisterHost( gameType, gameName, parameters ) ;		
			print ( "Re-registering host at " + Time.time ) ;
			// The wait length is read from the instance running the coroutine, while the loop
			// condition reads main.
			yield return new WaitForSeconds( registerMSFrequencyInSecs ) ; 
		} // while
	} // ReRegister

	//--------------------------------------------------------------------------------
	public void StartRegister ( string gameType, string gameName, string parameters ) {
		Debug.Log( "StartRegister gameType = " + gameType ) ;
		// A restart first goes through StopRegister so the stop count rises and the earlier loop
		// exits at its next check instead of running alongside the new one.
		if ( doRegistration ) StopRegister() ;
		doRegistration = true ;
		// Starts the coroutine on this instance; the loop condition reads main's flag and stop
		// count, as noted in ReRegister.
		StartCoroutine_Auto( ReRegister( gameType, gameName, parameters ) ) ;
		// parameters needed to continue re-registering after a timeout
	} // StartRegister	

	//--------------------------------------------------------------------------------
	public void StopRegister ( ) {
		if ( doRegistration ) { 
			print ( "Stopping MS re-registration at " + Time.time ) ;
			doRegistration = false ;
		} // if
		// Stopping by name does not reach the loop started from its enumerator; the count does.
		++registrationStops ;
		StopCoroutine( "ReRegister" ) ;
	} // StopRegister

	//--------------------------------------------------------------------------------
	public static string GameFilter ( ) {
		// Only gameType is returned as the master server filter; the level index appears only in
		// the log line.
		Debug.Log( "Game filter: " + gameType + mainGameLevel ) ;
		return gameType ;
	} // GameFilter

	//--------------------------------------------------------------------------------
	public static void StartServer ( string gameName, int maxPlayers, string passwd ) {
		// Order matters: networking and the password are set before InitializeServer, registration
		// uses the encoded settings, and startServer is set before the level load so
		// OnLevelWasLoaded takes the server branch.
		GlobalState.DoNetworking = true ;
		NetworkController.gameName = gameName ;
		( (NetworkController) main ).maxPlayers = maxPlayers ;
		password = passwd ;
		bool useNat = ! Network.HavePublicAddress() ;
		// Listens on port 38038 with the caller's player limit, which is also stored on main for
		// PostStats.
		Network.InitializeServer( maxPlayers, 38038, useNat ) ;
        Network.incomingPassword = passwd;  // Set to accept connections with this password
                                            // This will be ignored if the host has a Public IP		
		( (NetworkController) main ).StartRegister( NetworkController.GameFilter(), gameName, EncodeGameParams() ) ;

		Debug.Log( "Show Alert" ) ;
		( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).StartCoroutine ( ( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).ShowAlert(4) ) ;
		GameObject.Find( "Theme-Music" ).transform.parent = null ;
		// Selects the server branch of OnLevelWasLoaded once the main level finishes loading.
		startServer = true ;
		Debug.Log( "Load level: " + mainGameLevel ) ;

		// Uses the time of day picked on the splash screen, the same value EncodeGameParams
		// publishes as T:.
		PlayerRest.TodIndexInit(Splash.timeOfDaySelection);
		Loader.LoadLevel( mainGameLevel ) ;
	} // StartServer

	//--------------------------------------------------------------------------------
	public static void StartClientConnection ( HostData data, string passwd ) {
		Network.isMessageQueueRunning = false ;						// Stop messages from coming in during load
		localWolfName = NetworkValidation_.GetForumName() ;
		password = passwd ;
		GlobalState.DoNetworking = true ;
		hostData = data ;

		( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).StartCoroutine ( ( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).ShowAlert(4) ) ;
		GameObject.Find( "Theme-Music" ).transform.parent = null ;
		startServer = false ;
		// The host's comment is split on ';'. For example "T:2;name:;CM:x;loc:3" gives four
		// fields; the name: field is not read here.
		string[] comments = data.comment.Split( ";"[0] ) ;
		int t = -1 ;
		string cm = "disabled" ;
		foreach( string s in comments ) {
			int v ;
			// A T: value is kept only if it parses as an integer that is a defined DayTime member;
			// otherwise t stays -1.
			if (s.StartsWith("T:") && int.TryParse( s.Substring(2), out v ) && System.Enum.IsDefined( typeof( DayTime ), v ) ) t = v ;
			if (s.StartsWith("CM:")) cm = s.Substring(3) ;
			// A loc: value replaces mainGameLevel only when it lies strictly between 0 and the
			// level count, so level 0 and out-of-range indexes are ignored.
			if (s.StartsWith("loc:") && int.TryParse( s.Substring(4), out v ) && v > 0 && v < Application.levelCount ) mainGameLevel = v ;			
		} // foreach
		// With no valid T: field the client falls back to afternoon; either way the value drives
		// both the rest dialog and the next load's time of day.
		if ( t == -1 ) {
			t = (int)DayTime.afternoon ;
			Debug.LogWarning ( "Didn't get time of day with server info" ) ;
		} else Debug.LogWarning ( "Got time of day " + t + " with server info" ) ;
		PlayerRest.TodIndexInit(t);		// Set rest dialog from type of day
		TimeOfDayManager.SetTimeOnNextLoad( (DayTime)t ) ;
		ChatPhrasesModel.SetPrimaryChat( cm ) ;
		Loader.LoadLevel( mainGameLevel ) ;
	} // StartClientConnection

	//--------------------------------------------------------------------------------
	// PRE: Wolf packs defined in there own levels not associated with main spawning
	// script... Find instances and enter into Lexicon dynamically on game intialize
	//--------------------------------------------------------------------------------
	public void AddStrangerWolvesToLexicon ( ) {
		// Adds every NPC pack's object name to the Lexicon as an entry and a name, so those names
		// are known alongside player names.
		NPCPackDefinition[] allPacks = FindObjectsOfType( typeof( NPCPackDefinition ) ) as NPCPackDefinition[] ;
		foreach ( NPCPackDefinition pack in allPacks ) {
			Lexicon.AddEntry( pack.name ) ;
			Lexicon.AddName( pack.name ) ;
		} // foreach
	} // AddStrangerWolvesToLexicon

	//--------------------------------------------------------------------------------
	public void SetEntityStatus ( DeadState ent, bool stat ) {
		// Toggles only the first SkinnedMeshRenderer and first Animation found in the children.
		// The GameObject stays active, so its scripts keep running.
		if ( ent.transform ) {
			SkinnedMeshRenderer smr = ent.GetComponentInChildren( typeof( SkinnedMeshRenderer ) ) as SkinnedMeshRenderer ;
			if ( smr ) smr.enabled = stat ;
			Animation anims = ent.GetComponentInChildren( typeof( Animation ) ) as Animation ;
			if ( anims ) anims.enabled = stat ; 
		} // if transform exists
	} // SetEntityStatus

	//--------------------------------------------------------------------------------
	public void ManageEntities ( ) {

		// Each entity other than the local player and not dying is switched on or off by distance;
		// with the threshold at 100, one at 150 units is hidden and one at 80 is shown.
		DeadState[] ents = FindObjectsOfType( typeof( DeadState ) ) as DeadState[] ;
		foreach ( DeadState ent in ents ) {
			if (	( ent != null ) 
				 && ( ent.transform != ( (NetworkController) main ).localPlayer )
				 && ( ! ent.IsDying() ) ) {
				// Entities whose GameObject is inactive fail both tests and are left untouched.
				if ( DistanceFromLocalPlayer( ent.transform.position ) > inactiveThreshold && ent.gameObject.active)  {
					SetEntityStatus(ent,false) ;
				} else
				if ( DistanceFromLocalPlayer( ent.transform.position ) <= inactiveThreshold && ent.gameObject.active ) {
					SetEntityStatus(ent,true) ;
				} // 
			} // if
		} // foreach

	} // ManageEntities

	//--------------------------------------------------------------------------------
	public void AlertDone ( int ind ) {
		// Indexes 5, 10 and 11 are those this file passes to ShowDialog on a stalled or failed
		// connection, on a bad password and on a lost host; each returns to the splash screen.
		switch ( ind ) {
			case 5:
			case 10:
			case 11:
				// When runServerOffline is set, these dialogs leave the session running.
				if ( runServerOffline ) return ; 
				CancelInvoke( "ManageEntities" ) ;
				Destroy( GameObject.Find( "Theme-Music" ) ) ;
				Screen.lockCursor = false ;
				Loader.LoadSplash() ;
				break ;
		} // switch
	} // AlertDone

	//--------------------------------------------------------------------------------
	public void TimeoutCheck ( ) {

		// Does nothing on the splash level. Otherwise it shows dialog 5 if no local wolf exists,
		// or if the wolf's camera still reports being at its start.
		if (Application.loadedLevel == 0) return;

		Transform localWolf = GetLocalPlayer() ;
		if ( !localWolf ) {
			print( "Connection stalled -- Local player not instantiated") ;
			( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).StartCoroutine ( ( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).ShowDialog( 5 ) ) ;
		} else 
		if ( ( localWolf.GetComponent( typeof( WolfCamera ) ) as WolfCamera ).CameraAtStart() ) {
			print( "Connection stalled -- Couldn't finish initialization") ;
			( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).StartCoroutine ( ( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).ShowDialog( 5 ) ) ;
		} // if
	} // TimeoutCheck 

	//--------------------------------------------------------------------------------
	public void IgnoreNextLoadedLevel ( ) {
		// Makes the next OnLevelWasLoaded return at once, before any of its singleton or session
		// handling.
		ignoreLoad = true ;
	} // IgnoreNextLoadedLevel

	//--------------------------------------------------------------------------------
	public IEnumerator OnLevelWasLoaded ( int lvl ) {
		// Handles every level load: it drops the entity timer and cached player, fixes the
		// singleton, then runs the client, server, offline or splash branch.
		Debug.Log( "Level was loaded: " + lvl ) ;
		if ( ignoreLoad ) {
			ignoreLoad = false ;
			yield break ;
		} // if
		
		// Entity management is stopped on every handled load and restarted only by the server
		// branch or OnConnectedToServer.
		CancelInvoke( "ManageEntities" ) ;
		localPlayer = null ;
		// If main is empty or destroyed this instance takes over; a second, different instance
		// destroys itself.
		if ( ! ( main as NetworkController ) ) main = this ;
		else if ( main != this ) Destroy( gameObject ) ;

		( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).RegisterListener(gameObject) ;		

		if ( GameObject.Find("Chat Window") )
			chat = GameObject.Find("Chat Window").GetComponent( typeof( ChatWindow ) ) as ChatWindow ;

		if ( ! mission ) mission = FindObjectOfType( typeof( MissionFSM ) ) as MissionFSM ;		

		// Client branch: startServer is false and networking was enabled by StartClientConnection.
		if ( lvl >= mainGameLevel && ! startServer && GlobalState.DoNetworking ) {	// Main game level is loaded

			// Client starts game from here
			GlobalState.DoNetworking = true ;
			( (NetworkController) main ).StopRegister() ;
			ChatWindow.chatActive = false ;
			MasterServer.UnregisterHost() ;
			mission.SetMultiPlayer() ;
			( FindObjectOfType( typeof( TogglePlayerName ) ) as TogglePlayerName).SetNametagStatus(true);
			AddStrangerWolvesToLexicon() ;
			Lexicon.AddEntry( hostData.gameName ) ;
			Lexicon.AddName( hostData.gameName ) ;
			Application.runInBackground = true ;			
			// Connects by the host's GUID with the password given to StartClientConnection.
			Network.Connect( hostData.guid, password ) ;

			// Schedules the stall check for clientFailTimeout seconds from now; a late connection
			// still triggers it, but it only reports a stall if the wolf or its camera isn't
			// ready.
			Invoke( "TimeoutCheck", clientFailTimeout ) ;

			// Resumes the message queue paused in StartClientConnection, now that the level and
			// connection request are in place.
			Network.isMessageQueueRunning = true ;
		} else

		if ( lvl >= mainGameLevel && startServer && GlobalState.DoNetworking ) {	// Main game level is loaded
			// Server starts game from here

			GlobalState.DoNetworking = true ;
			// Server branch: the host sets up multiplayer mode and then spawns its own networked
			// wolf.
			mission.SetMultiPlayer() ;
			( FindObjectOfType( typeof( TogglePlayerName ) ) as TogglePlayerName).SetNametagStatus(true);
			Application.runInBackground = true ;
			ChatWindow.chatActive = false ;
			PrintLine( "Main game level loaded" ) ;
			PrintLine( "Initializing server..." ) ;
			// Waits one frame before spawning the wolf so the freshly loaded scene is in place.
			yield return null ;
			GameObject wolf = CreateNetworkWolf() ;
			wolf.name = "WolfPlayer (Server)" ;
	
			AddStrangerWolvesToLexicon() ;
			Lexicon.AddEntry( gameName ) ;
			Lexicon.AddName( gameName ) ;
			ChatWindow.main.SetGameName(gameName);
			// Starts periodic entity culling around the host's wolf.
			InvokeRepeating("ManageEntities",entityManagementInterval,entityManagementInterval) ;

		} else

		if ( lvl >= mainGameLevel && ! GlobalState.DoNetworking ) {
			( (NetworkController) main ).StopRegister() ;
			// Offline branch: registration and listing end, and a local wolf is spawned one frame
			// later.
			MasterServer.UnregisterHost() ;
			mission.SetSinglePlayer() ;
			Application.runInBackground = false ;
			yield return null ;
			CreateOfflineWolf() ;	
		} else			
		if ( lvl == 0 ) {// Splash screen is loaded
			// Back on the splash screen all registration stops, networking is turned off and any
			// open connections are closed.
			MasterServer.UnregisterHost() ;
			( (NetworkController) main ).StopRegister() ;
			GlobalState.DoNetworking = false ;
			// Disconnect waits up to 5 milliseconds to notify connected peers.
			if ( Network.connections.Length > 0 )
				Network.Disconnect(5);
		} // if
	} // OnLevelWasLoaded

	//--------------------------------------------------------------------------------
	public static GameObject CreateWolfPup ( Vector3 pos, Quaternion rot ) {
		// Spawns the pup over the network in group 0 when networking is on, else as a local
		// instance; both paths return its GameObject.
		GameObject wolfPup = null;
		if ( GlobalState.DoNetworking ) {
			wolfPup = ( Network.Instantiate( ( (NetworkController) main ).wolfPup, pos, rot , 0) as PuppyFSM ).gameObject ;
		}
		else {
			wolfPup = ( Instantiate( ( (NetworkController) main ).wolfPup, pos, rot ) as PuppyFSM ).gameObject ;
		}
		return wolfPup ;
	} // CreateWolfPup

	//--------------------------------------------------------------------------------
	public static GameObject CreateWolfMate ( Vector3 pos, Quaternion rot ) {
		GameObject wolfMate = null ;
		if ( GlobalState.DoNetworking ) {
			// Only the offline path registers the new mate with the compass.
			wolfMate = Network.Instantiate( ( (NetworkController) main ).wolfMate, pos, rot, 0 ) as GameObject ;
		} else {
			wolfMate = Instantiate( ( (NetworkController) main ).wolfMate, pos, rot ) as GameObject ;
			( FindObjectOfType( typeof( CompassController ) ) as CompassController).RegisterMate( wolfMate.transform ) ;
		} // if
		return wolfMate ;
	} // CreateWolfMate

	//--------------------------------------------------------------------------------
	public GameObject CreateOfflineWolf ( ) {
		// Needs an object named "WolfPlayerSpawn" in the scene, and hooks the new wolf to the
		// compass and the meters.
		Transform spawnPoint = GameObject.Find( "WolfPlayerSpawn" ).transform ;
		GameObject wolf = Instantiate( wolfGhost, spawnPoint.position, spawnPoint.rotation ) as GameObject ;
		CompassController.main.SetTrackByObject( wolf ) ;
		CompassRotate.main.SetTrackByObject( wolf.transform.Find("CompassDirection") ) ;

		WolfMeters wm = FindObjectOfType( typeof( WolfMeters ) ) as WolfMeters ;
		wm.SetPlayerWolf( wolf ) ;

		return wolf ;
	} // CreateOfflineWolf

	//--------------------------------------------------------------------------------
	public GameObject CreateNetworkWolf ( ) {
		Transform spawnPoint = GameObject.Find( "WolfPlayerSpawn" ).transform ;
		// Same setup as the offline wolf, but network-instantiated in group 0; it also shows
		// dialog 3 and caches the wolf as main's local player.
		GameObject wolf = Network.Instantiate( wolfGhost, spawnPoint.position, spawnPoint.rotation, 0 ) as GameObject ;
		CompassController.main.SetTrackByObject( wolf ) ;
		CompassRotate.main.SetTrackByObject( wolf.transform.Find("CompassDirection") ) ;

		WolfMeters wm = FindObjectOfType( typeof( WolfMeters ) ) as WolfMeters ;
		wm.SetPlayerWolf( wolf ) ;

		( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).StartCoroutine_Auto( ( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).ShowDialog( 3 ) ) ;

		( (NetworkController) main ).localPlayer = wolf.transform;

		return wolf ;
	} // CreateNetworkWolf

	//--------------------------------------------------------------------------------
	public static string EncodeGameParams ( ) {
		// Encode a string for server to let clients know semantics
		int t = Splash.timeOfDaySelection ;
		// With time 2, a private game, chat type x and level 3 this yields "T:2;name:;CM:x;loc:3".
		int loc = mainGameLevel ;
		// The field order and prefixes must match the parser in StartClientConnection. A private
		// game publishes an empty user name.
		string s = "T:" + t + ";name:" + ( privateFlag ? string.Empty : NetworkValidation_.GetForumName() ) + ";CM:" + Splash.chatTypeSelection + ";loc:" + loc ;
		Debug.Log ( "encoded params: " + s ) ;
		return s ;
	} // EncodeGameParams

	//--------------------------------------------------------------------------------
	public void OnApplicationQuit ( ) {
		// Only a hosting peer removes its listing from the master server on quit.
		if ( GlobalState.DoNetworking && Network.isServer )
			MasterServer.UnregisterHost();
	} // OnApplicationQuit

	//--------------------------------------------------------------------------------
	public void Start ( ) {
		// Keeps this object across loads, resets networking to off and claims main; a duplicate
		// arriving while main is alive destroys itself.
		DontDestroyOnLoad( gameObject ) ;
		if ( GameObject.Find("Chat Window") )
			chat = GameObject.Find("Chat Window").GetComponent( typeof( ChatWindow ) ) as ChatWindow ;
		phraseChatGO = GameObject.Find("Phrase Chat") ;
		GlobalState.DoNetworking = false ;
		if ( ! ( main as NetworkController ) ) main = this ;
		else Destroy( gameObject ) ;		
		mission = FindObjectOfType( typeof( MissionFSM ) ) as MissionFSM ;
	} // Start

	//--------------------------------------------------------------------------------
	public void Update ( ) {

		// Editor-only F12 shortcut: spawns a mate 5 units in front of the player wolf, with the
		// opposite sex, a fixed name, a black pelt and pelt texture 2.
		if ( Application.isEditor && Input.GetKeyDown( "f12" ) ) {
			print( "Creating mate" ) ;
			WolfWalker.singleton.mate = CreateWolfMate(
				  WolfWalker.singleton.transform.position 
				+ WolfWalker.singleton.transform.TransformDirection( Vector3.forward ) * 5
				, WolfWalker.singleton.transform.rotation ) ;
			Physiology mp = WolfWalker.singleton.mate.GetComponent( typeof( Physiology ) ) as Physiology ;
			Physiology wp = WolfWalker.singleton.GetComponent( typeof( Physiology ) ) as Physiology ;
			mp.sex = ( wp.sex == Sex.Male ? Sex.Female : Sex.Male ) ;
			mp.creatureName = "Test mate" ;
			WolfPelts mpw = mp.GetComponentInChildren( typeof( WolfPelts ) ) as WolfPelts ;
			mpw.SetPeltColor( Color.black, mp.transform ) ;
			mpw.SetPeltTexture( 2, mp.transform ) ; 
		} // if F12
		
	} // Update

	//--------------------------------------------------------------------------------
	public IEnumerator PostStats ( bool isServer ) {

		// Reports graphics device, server role, privacy flag and participant count as escaped
		// query values; bools appear as "True" or "False", and with maxPlayers 4 n is 5.
		WWW www = new WWW( statsURL 
		                   + "?gdev=" + WWW.EscapeURL(SystemInfo.graphicsDeviceName)
						   + "&gver=" + WWW.EscapeURL(SystemInfo.graphicsDeviceVersion)
		                   + "&s=" + isServer
		                   + "&p=" + privateFlag
		                   + "&n=" + ( ( (NetworkController) main ).maxPlayers+1 ) // Total possible participants, wolves plus master server
		                 ) ;
		yield return www ;

	} // PostStats

	//================================================================================
	// Methods callable from RPCs
	//================================================================================
	//--------------------------------------------------------------------------------
	public void PrintLine ( string msg ) {
		// Lines go to the phrase chat object when phrase chat is primary and that object exists;
		// otherwise they go to the chat window, if one was found.
		if ( ! ( phraseChatGO as GameObject ) ) phraseChatGO = GameObject.Find("Phrase Chat") ;
		if ( ( ChatPhrasesModel.IsPrimary ) && ( phraseChatGO as GameObject ) ) {
			( phraseChatGO as GameObject ).SendMessage( "PrintLine", msg ) ;
		} // if
		else
		if ( chat )
			chat.println( msg );				
	} // PrintLine

	//--------------------------------------------------------------------------------
	public void OnPlayerConnected ( NetworkPlayer player ) {
		PrintLine( "Remote player connected from: " + player.ipAddress ) ;
        // The count is read before it is increased, so the first player logged is numbered 0.
        Debug.Log("Player " + playerCount++ + " connected from " + player.ipAddress + ": " + player.port);
	} // OnPlayerConnected

	//--------------------------------------------------------------------------------
	public void OnServerInitialized ( ) {
		Debug.Log( "Initializing server..." ) ;
		// Registers the host's own name in the Lexicon, then sends OnServerInfo buffered, so
		// clients that join later also receive it.
		localWolfName = NetworkValidation_.GetForumName() ;
		Lexicon.AddEntry( localWolfName ) ;
		Lexicon.AddName( localWolfName ) ;
		PrintLine( "Server initialized and ready" ) ;
		// A private host sends an empty user name, which OnServerInfo treats as absent.
		if ( ! privateFlag ) networkView.RPC( "OnServerInfo", RPCMode.OthersBuffered, localWolfName, NetworkValidation_.GetForumName() ) ;
		else networkView.RPC( "OnServerInfo", RPCMode.OthersBuffered, localWolfName, string.Empty ) ;

		StartCoroutine_Auto( PostStats(true) ) ;
	} // OnServerInitialized

	//--------------------------------------------------------------------------------
	public IEnumerator OnPlayerDisconnected ( NetworkPlayer player ) {
		// Looks up the wolf name stored by OnRegisterClientData under the player's IP; a missing
		// or empty entry becomes "No name".
		string nm = ( playerNames[player.ipAddress] ) as string ;
		if ( System.String.IsNullOrEmpty(nm) ) nm = "No name" ;
		PrintLine( "Remote player " + nm + " disconnected" ) ;
		Debug.Log( "Clean up after player " + player ) ;
		Network.DestroyPlayerObjects( player ) ;
		Network.RemoveRPCs( player ) ;
		// After the player's objects and buffered RPCs are removed, it waits one frame before
		// telling the other peers.
		yield return null ;
		networkView.RPC( "PlayerDisconnectMessage", RPCMode.Others, nm ) ;
	} // OnPlayerDisconnected
	
	//--------------------------------------------------------------------------------
	[ RPC ]
	public void OnServerInfo ( string serverWolf, string serverUser ) {
		Debug.Log( "OnServerInfo" ) ;
		// A non-empty user name is added as an entry only; with no user name the host's wolf is
		// announced in chat instead. The wolf name is added either way.
		if ( serverUser != string.Empty && serverUser != null ) Lexicon.AddEntry( serverUser ) ;
		else PrintLine( "Server hosted by wolf: " + serverWolf);
		Lexicon.AddEntry( serverWolf ) ;
		Lexicon.AddName( serverWolf ) ;
	} // OnServerInfo

	//--------------------------------------------------------------------------------
	public void OnConnectedToServer ( ) {
		// Called when client is connected to a server
		lastError = NetworkConnectionError.NoError ;
		// Once connected, the client shows the game name, spawns its networked wolf and announces
		// itself to all peers, this one included.
		Debug.Log( "Connected to server, loaded level: " + Application.loadedLevel ) ;
		ChatWindow.main.SetGameName(hostData.gameName);
		PrintLine( "Connected to server: " + hostData.gameName ) ;
		GameObject wolf = CreateNetworkWolf() ;
		wolf.name = "WolfPlayer (Client)" ;
		localWolfName = NetworkValidation_.GetForumName() ;
		Lexicon.AddEntry( localWolfName ) ;
		Lexicon.AddName( localWolfName ) ;
		// AllBuffered also reaches clients that join later; a private player sends an empty user
		// name.
		if ( ! privateFlag ) networkView.RPC( "OnRegisterClientData", RPCMode.AllBuffered, Network.player, localWolfName, NetworkValidation_.GetForumName() ) ;
		else networkView.RPC( "OnRegisterClientData", RPCMode.AllBuffered, Network.player, localWolfName, string.Empty ) ;
		InvokeRepeating("ManageEntities",entityManagementInterval,entityManagementInterval) ;
		StartCoroutine_Auto( PostStats(false) ) ;
	} // OnconnectedToServer

	//--------------------------------------------------------------------------------
	public void OnDisconnectedFromServer ( NetworkDisconnection info ) {
		Debug.Log( "Disconnected from server: " + info ) ;
		// The dialog is shown only when a chat window was found and host data is set, so a host
		// with no hostData shows nothing here.
		if ( chat && hostData != null ) {
			PrintLine( "Disconnected from game host server: " + hostData.gameName ) ;
			( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).StartCoroutine_Auto( ( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).ShowDialog( 11 ) ) ;
		} // if
	} // OnDisconnectFromServer

	//--------------------------------------------------------------------------------
	public void OnFailedToConnect ( NetworkConnectionError error ) {
		// Called on client when it fails to connect to server
		Debug.Log( "Could not connect to server: " + error ) ;
		PrintLine( "Could not connect to server: " + error ) ;
		// A bad password shows dialog 10. Other failures show dialog 5 only off the splash screen
		// and when the previous failure wasn't a bad password.
		if ( error == NetworkConnectionError.InvalidPassword ) 
			( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).StartCoroutine_Auto( ( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).ShowDialog( 10 ) ) ;
		else
		if ( ( lastError != NetworkConnectionError.InvalidPassword ) && ( Application.loadedLevel != 0 ) )
			( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).StartCoroutine_Auto( ( FindObjectOfType( typeof( QuestAlert ) ) as QuestAlert ).ShowDialog( 5 ) ) ;
		// Stored so the failure after a bad password doesn't raise a second dialog.
		lastError = error ;
	} // OnFailedToConnect

	//--------------------------------------------------------------------------------
	[ RPC ]
	public void PlayerDisconnectMessage ( string nm ) {
		// Runs on peers other than the server, which sends it after cleaning up a departed player.
		PrintLine( "Player " + nm + " disconnected" ) ;
	} // PlayerDisconnectMessage

	//--------------------------------------------------------------------------------
	[ RPC ]
	public void OnRegisterClientData ( NetworkPlayer player, string nm, string username ) {
		// Both branches print the same line; a user name is added to the Lexicon only when one was
		// sent.
		if ( System.String.IsNullOrEmpty( username ) ) 
			PrintLine( "Player with user name " + nm + " has entered" ) ;
		else {
			PrintLine( "Player with user name " + nm + " has entered" ) ;
			// Only public players, who send their user name, reserve it in the lexicon. The wolf
			// name is always added.
			Lexicon.AddEntry( username ) ;	// Master server can reserve a username by logging in, so prevent multiple wolves
			Lexicon.AddName( username ) ;	// named after username.
		} // if
		// Records the wolf name under the player's IP, so two players sharing an address share one
		// entry.
		playerNames[player.ipAddress] = nm ;
		Lexicon.AddEntry( nm ) ;
		Lexicon.AddName( nm ) ;
	} // OnRegisterClientData

} // NetworkController
