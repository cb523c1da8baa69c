/*
 * Presents the window for joining an online game, either as a list of open hosts from the master
 * server or as a name-and-password form for a private game. Open requests a fresh host list, fixes
 * the public or private mode and restarts the connection test. OnGUI then draws the window while
 * doGUIStuff is set and publishes WindowManager.otherIsOpen. Choosing a game hides the window and
 * runs the StartValidation coroutine, which checks the forum login through a NetworkValidation
 * component and then either hands the host to NetworkController or raises a QuestAlert dialog.
 * AlertDone reopens the window only when a failed validation asked for it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JoinMultiplayerWindow : MonoBehaviour
{
    public GUISkin guiSkin;
    public int windowWidth = 200;
    public int windowHeight = 225;
    /// <summary>
    /// Placeholder only; Start replaces it with a rectangle centered from windowWidth and
    /// windowHeight.
    /// </summary>
    private Rect windowRect = new Rect(20, 20, 200, 500);
    public int buttonHeight = 26;
    public int buttonVSpace = 7;

    public bool doGUIStuff = false;
    public MultiplayerWindow mainMenu;

    /// <summary>
    /// Set by Open. True shows the private name-and-password form; false shows the public host
    /// list.
    /// </summary>
    private bool privateFlag;
    private string windowName;
    public string password;
    public string forumPassword;
    /// <summary>
    /// Index into the most recently polled host array, or -1 for no selection. Rows skipped as full
    /// or of the other mode still count toward the index.
    /// </summary>
    public int selectedGame;
    private string instruxText;
    /// <summary>
    /// Cleared by the master server failure callback, after which WindowFunction shows only the
    /// error text and Go Back.
    /// </summary>
    private bool connected = true;
    private Hashtable roleIndexForHost = new Hashtable();
    private ServerConnectionTester connectionTester;
    private string privateGameNotExists = string.Empty;
    private Vector2 scrollPosition = Vector2.zero;
    private string passwordMssg;
    private int tab = 30;
    private int buttonWidth = 200;
    private int playerCountWidth = 60;
    public int leaderInfoWidth = 80;
    public int locationWidth = 80;
    public int chatTypeWidth = 80;
    /// <summary>
    /// Cleared when validation starts and set on either failure path, so AlertDone knows to show
    /// the window again; a successful connect leaves it false.
    /// </summary>
    private bool wasOpen;
    /// <summary>
    /// Created on the first validation and reused on later ones.
    /// </summary>
    private NetworkValidation nw;
    public string username;
    public string gameName;

    /**
     * For Game Name Filtering 
     */
    private Hashtable filtered;
    private Hashtable filteredPlayers;

    /// <summary>
    /// Hold what the password fields display, which is asterisks while painting and the real text
    /// during input events.
    /// </summary>
    private string strPasswordMask;
    private string strForumPasswordMask;
    private string maskChar = "*";
    private string passRemind = string.Empty;
    private string gameNameRemind = string.Empty;

    public virtual void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        Debug.Log("Could not connect to master server: " + info);
        // Nothing in this class sets the flag back to true, so the error view stays for the rest
        // of this component's life.
        connected = false;
    }

    public virtual void Start()
    {
        // Both lookups must succeed before the window is used: mainMenu receives ToggleGUI on Go
        // Back, and connectionTester is polled in Update and WindowFunction.
        mainMenu = (MultiplayerWindow)GetComponent(typeof(MultiplayerWindow));
        connectionTester = (ServerConnectionTester)FindObjectOfType(typeof(ServerConnectionTester));

        QuestAlert ad = (QuestAlert)FindObjectOfType(typeof(QuestAlert));
        // Registers this GameObject as a listener on the scene's QuestAlert, the same component
        // StartValidation uses for its failure dialogs.
        ad.RegisterListener(this.gameObject);

        // Centers the window with integer division; for example, x = (1024 - 200) / 2 = 412 on a
        // 1024-wide screen.
        windowRect = new Rect((Screen.width  - windowWidth ) / 2,
                              (Screen.height - windowHeight) / 2,
                              windowWidth,
                              windowHeight);
    }

    public virtual void Update()
    {
        // Retest connection while we're on multiplayer screen.
        if (connectionTester.StillTesting())
        {
            // While a test is in progress, this repeats the test every frame with false, unlike
            // the true passed from Open.
            connectionTester.TestConnectionAndSetNAT(false, GameType.Client);
        }
    }

    public virtual void Open(object thePrivateFlag)
    {
        // Drops the cached host list, then requests a new one filtered by
        // NetworkController.GameFilter(); WindowFunction and the private join read the result
        // through PollHostList.
        MasterServer.ClearHostList();
        MasterServer.RequestHostList(NetworkController.GameFilter());

        doGUIStuff = true;
        // The argument must be a boxed bool, or the unboxing cast throws.
        privateFlag = (System.Boolean)thePrivateFlag;

        NetworkController.privateFlag = (System.Boolean)thePrivateFlag;

        if (privateFlag)
        {
            windowName = "Join a Private Multiplayer Game";
            instruxText = "Type in the game name and password of the game you wish to join, then click 'Join Game' button.";
            passwordMssg = "Enter your WolfQuest Community login. If you don't have a user account, sign up at www.packforum.example/bb.";
        }
        else
        {
            windowName = "Join an Open Multiplayer Game";
            instruxText = "Select the game you want to join.";
            passwordMssg = "Enter your WolfQuest Community login. If you don't have a user account, sign up at www.packforum.example/bb.";
        }

        // Retest connection while we're on multiplayer screen.
        connectionTester.TestConnectionAndSetNAT (true, GameType.Client);
    }
	
    public virtual void OnGUI()
    {
        if (doGUIStuff)
        {
            GUI.skin = guiSkin;

            windowRect = GUI.Window(
                              7,                              // Window ID
                              windowRect,                     // Window Rectangle
                              WindowFunction,                 // Window function 
                              windowName );                   // Window Title

            GUI.FocusWindow(7);
            GUI.BringWindowToFront(7);

            // Set on every GUI pass while the window is shown and cleared on every pass while it
            // is hidden, so the shared static flag follows this window's visibility.
            WindowManager.otherIsOpen = true;
        }
        else
        {
            // While hidden, the selection is dropped, so reopening starts with no game selected
            // and the public Join button disabled.
            selectedGame = -1;
            WindowManager.otherIsOpen = false;
        }
    }

    /// <summary>
    /// Coroutine started by a join press. It hides the window and validates username and
    /// forumPassword, then either connects to selGame or shows an alert and marks the window for
    /// reopening.
    /// </summary>
    public virtual IEnumerator StartValidation(HostData selGame)
    {
        Debug.Log("StartValidation");
        wasOpen = false;
        doGUIStuff = false;
        // The component is added once and reused, so repeated joins do not stack NetworkValidation
        // components on the GameObject.
        if (nw == null)
		 	nw = (NetworkValidation)gameObject.AddComponent(typeof(NetworkValidation));
		 nw.Setup(username, forumPassword);
		 
		 Debug.Log("Start VAlidate");
		 // Waits until the Validate coroutine has finished before any result is read.
		 yield return nw.StartCoroutine(nw.Validate());
		 
        // There are three outcomes. If HasValidated is false, alert 12 is shown. If validation
        // passed with a non-empty username, the client connects. Otherwise alert 9 is shown. Both
        // failure paths set wasOpen so AlertDone restores the window.
        if( ! nw.HasValidated())
        {
            Debug.Log("Not validated");
            wasOpen = true;
            QuestAlert qad = (QuestAlert)FindObjectOfType(typeof(QuestAlert));
            qad.StartCoroutine(qad.ShowDialog(12));
        }
        else if (!string.IsNullOrEmpty(username) && nw && nw.IsValid())
        {
            Debug.Log("Start connection...");
            // Only a private join forwards the pack password; a public host is joined with an
            // empty one.
            NetworkController.StartClientConnection(selGame, privateFlag ? password : string.Empty);
        }
        else
        {
            print("Invalid forum user");
            wasOpen = true;
            QuestAlert qad = (QuestAlert)FindObjectOfType(typeof(QuestAlert));
            qad.StartCoroutine(qad.ShowDialog(9));
        }
    }

    /// <summary>
    /// Unlocks the cursor and restores the window only if a failed validation set wasOpen. The flag
    /// is then cleared, so a later unrelated alert does not reopen the window.
    /// </summary>
    public virtual void AlertDone(int index)
    {
        Screen.lockCursor = false;
        if (wasOpen) doGUIStuff = true;
        wasOpen = false;
    }

	/// <summary>
	/// Draws the Go Back button and also returns true when Escape is released, so every Go Back
	/// spot in WindowFunction accepts either input.
	/// </summary>
	public virtual bool GoBack() 
	{
		bool result = GUILayout.Button("Go Back", GUILayout.Width(100));
		
        // Only the key-up event of Escape counts; the key-down event leaves result false.
        if(!result && Event.current.keyCode == KeyCode.Escape)
		   result = (Event.current.type == EventType.keyUp);
		  
		return result;
	}
	
    /// <summary>
    /// Draws one of three views. It shows an error when the master server could not be reached, the
    /// tester's status while a connection test runs, or otherwise the join form. The array data is
    /// filled only in the public list view and is read only by its Join button.
    /// </summary>
    public virtual void WindowFunction(int windowID)
    {
        if (windowID != 7) return;
        GUILayout.BeginVertical();

        GUILayout.Space(30);

        HostData[] data = null;

        if (!connected)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("\n\nNETWORK CONNECTION ERROR!\n\nSorry, but your computer cannot get the list of available games. You may not be connected to the Internet or you may need to open UDP ports 23456 and 50001 on your router or firewall. Try quitting the game and changing your Internet connection settings.\n", "small_text");
            GUILayout.EndHorizontal();
            GUILayout.Space(20);

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GoBack())
            {
				// Consumes the event so it does not also reach other GUI code, then hides this
				// window and toggles the main multiplayer menu back.
				Event.current.Use();
				doGUIStuff = false;
                mainMenu.ToggleGUI();
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
        else if (connectionTester.StillTesting())
        {
            GUILayout.Label("\n\n" + connectionTester.statusString);
            GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GoBack())
            {
				Event.current.Use();
				doGUIStuff = false;
                mainMenu.ToggleGUI();
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

        }
        else
        {
            if (!privateFlag)
            {
                GUILayout.Label(instruxText, "small_text");

                GUILayout.BeginHorizontal();
                GUILayout.Label("Game Pack Name", GUILayout.Width(buttonWidth));
                GUILayout.Space(10);
                GUILayout.Label("Players", GUILayout.Width(playerCountWidth));
                GUILayout.Label("Game Pack Leader", GUILayout.Width(leaderInfoWidth));
                GUILayout.Label("Location", GUILayout.Width(locationWidth));
                GUILayout.Label("Chat Type", GUILayout.Width(chatTypeWidth));
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(10);

                scrollPosition = GUILayout.BeginScrollView(scrollPosition);

                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();

                // Rows are indexed by position in this polled array; a refresh clears selectedGame.
                data = MasterServer.PollHostList();

                // filter invalid game names //
                if (filtered == null)
                    filtered = new Hashtable();
                // filter invalid player names //
                if (filteredPlayers == null)
                    filteredPlayers = new Hashtable();
                // i counts every polled host, including rows skipped below, so selectedGame
                // matches a position in data.
                for (int i = 0; i < data.Length; ++i)
                {
                    HostData element = data[i];
                    // Full hosts are hidden: a host with 4 of 4 players is skipped, while one with
                    // 3 of 4 is listed.
                    if (element.connectedPlayers < element.playerLimit)
                    {
                        // Each game name is checked by Lexicon.ValidGameName once and the result
                        // cached; a name that fails is displayed as FILTERED. The cache lasts
                        // until Refresh clears it.
                        if (!filtered.ContainsKey(element.gameName))
                            filtered[element.gameName] = (Lexicon.ValidGameName(element.gameName) ? element.gameName : "FILTERED");

                        // Lists only hosts whose password protection matches the window's mode,
                        // which in this public view means unprotected hosts.
                        if (privateFlag == element.passwordProtected)
                        {
                            object roleIndex;
                            if (roleIndexForHost.ContainsKey(element.ip)) roleIndex = roleIndexForHost[element.ip];

                            GUILayout.BeginHorizontal();

                            string textStyle = "small_text";
                            // The selected row uses the selected button style and highlighted
                            // text, and clicking it again changes nothing.
                            if (selectedGame == i)
                            {
                                textStyle = "small_text_hilite";
                                GUILayout.Button(filtered[element.gameName].ToString(), "button_selected", GUILayout.Width(buttonWidth));
                            }
                            else if (GUILayout.Button(filtered[element.gameName].ToString(), GUILayout.Width(buttonWidth)))
                                selectedGame = i;

                            GUILayout.Space(10);
                            GUILayout.Label(element.connectedPlayers + "/" + element.playerLimit, textStyle, GUILayout.Width(playerCountWidth));

                            // The host comment is a semicolon-separated list of key:value pairs.
                            // For example, name:Grey;CM:phrase;loc:2 yields leader Grey, Phrase
                            // Chat and Slough Creek. Keys that are absent leave their column
                            // empty, and unrecognized keys are ignored.
                            string[] info = element.comment.Split(';');
                            string name = string.Empty;
                            string chatType = string.Empty;
                            string location = string.Empty;
                            foreach (string entry in info)
                            {
                                string key = entry.Split(':')[0];
                                if (key == "name")
                                    name = entry.Split(':')[1];
                                if (key == "CM")
                                {
                                    // Any CM value other than lexicon or phrase is shown as
                                    // Disabled.
                                    if (entry.Split(':')[1] == "lexicon")
                                    {
                                        chatType = "Lexicon Chat";
                                    }
                                    else if (entry.Split(':')[1] == "phrase")
                                    {
                                        chatType = "Phrase Chat";
                                    }
                                    else
                                    {
                                        chatType = "Disabled";
                                    }
                                }
                                if (key == "loc")
                                {
                                    // Values other than 1 and 2 fall through to the last location.
                                    if(entry.Split(':')[1] == "1")
                                        location = "Amethyst";
                                    else if (entry.Split(':')[1] == "2")
                                        location = "Slough Creek";
                                    else
                                        location = "Slough Creek Snow";
                                }
                            }

                            GUILayout.Label(name, textStyle, GUILayout.Width(leaderInfoWidth));
                            GUILayout.Label(location, textStyle, GUILayout.Width(locationWidth));
                            GUILayout.Label(chatType, textStyle, GUILayout.Width(chatTypeWidth));

                            GUILayout.FlexibleSpace();
                            GUILayout.EndHorizontal();

                            GUILayout.Space(buttonVSpace);
                        }
                    }
                }

                GUILayout.EndVertical();
                GUILayout.EndHorizontal();

                GUILayout.EndScrollView();

                GUILayout.Space(buttonVSpace);

            }
            else
            {
                GUILayout.Label(instruxText, "small_text");

                GUILayout.BeginHorizontal();
                GUILayout.Label("Game Name:");
                GUILayout.Space(26);
                // The text field caps the game name at 25 characters.
                gameName = GUILayout.TextField(gameName, 25, GUILayout.Width(100));

                GUILayout.Space(10);
                GUILayout.Label(gameNameRemind);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Label("Pack Password:");
                GUILayout.Space(10);

                // During Layout and Repaint the field receives asterisks of the password's length,
                // while during input events it receives the real password, so typing edits the
                // real text. For example, with password abc the field paints ***, and typing d
                // makes the password abcd.
                if (Event.current.type == EventType.Repaint || Event.current.type == EventType.Layout)
                {
                    strPasswordMask = string.Empty;
                    for (int i = 0; i < password.Length; i++)
                        strPasswordMask = strPasswordMask + maskChar;
                }
                else
                {
                    strPasswordMask = password;
                }
                        

                // GUI.changed is reset first so that only an edit in this field, capped at 8
                // characters, copies the text back into password.
                GUI.changed = false;
                strPasswordMask = GUILayout.TextField(strPasswordMask,8,GUILayout.Width(100));
                if (GUI.changed) password = strPasswordMask;

                GUILayout.Space(10);
                GUILayout.Label(passRemind);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
            }

            // The login section appears in private mode, or in public mode once a game is
            // selected.
            if ((!privateFlag && selectedGame != -1) || privateFlag)
            {
                GUILayout.Space(buttonVSpace);

                GUILayout.Label(passwordMssg, "small_text");

                GUILayout.BeginHorizontal();
                GUILayout.Label("Username:");
                GUILayout.Space(10);
                // Usernames are capped at 22 characters and forum passwords at 30. The forum
                // password below is masked the same way as the pack password.
                username = GUILayout.TextField(username, 22, GUILayout.Width(200));
                GUILayout.FlexibleSpace();

                GUILayout.Label("Password:");
                GUILayout.Space(10);
                if (Event.current.type == EventType.Repaint || Event.current.type == EventType.Layout)
                {
                    strForumPasswordMask = string.Empty;
                    for (int i = 0; i < forumPassword.Length; i++)
                        strForumPasswordMask = strForumPasswordMask + maskChar;
                }
                else
                {
                    strForumPasswordMask = forumPassword;
                }


                GUI.changed = false;
                strForumPasswordMask = GUILayout.TextField(strForumPasswordMask, 30, GUILayout.Width(100));
                if (GUI.changed) forumPassword = strForumPasswordMask;
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();

                GUILayout.Space(buttonVSpace);

                // Filled in when a private join finds no host with the typed name.
                if (privateGameNotExists != string.Empty)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.FlexibleSpace();
                    GUILayout.Label(privateGameNotExists);
                    GUILayout.FlexibleSpace();
                    GUILayout.Space(buttonVSpace);
                    GUILayout.EndHorizontal();

                }
            }
            else
                GUILayout.FlexibleSpace();

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            if (GoBack())
            {
                Event.current.Use();
				doGUIStuff = false;
                mainMenu.ToggleGUI();
            }
            GUILayout.Space(10);


            // JOIN GAME BUTTON //
            if (!privateFlag)
            {
                // With no selection, the button is drawn in the disabled style and its click
                // result is ignored.
                if (selectedGame == -1)
                {
                    GUILayout.Button("Join Selected Game", "button_disabled");
                }
                else if (GUILayout.Button("Join Selected Game") || (Event.current.keyCode == KeyCode.Return &&  Event.current.type == EventType.keyUp))
                {
                    // Releasing Return also triggers a join. Without a forum password, only the
                    // reminder appears and the window stays open.
                    if (forumPassword == string.Empty)
                    {
                        passRemind = "<-- Don't forget to enter your password!";
                    }
                    else
                    {
                        Event.current.Use();
                        doGUIStuff = false;
                        // data comes from PollHostList earlier in this same GUI pass, and
                        // selectedGame indexes into it. The game name is stored in
                        // NetworkController before validation starts.
                        NetworkController.gameName = data[selectedGame].gameName;
                        StartCoroutine(this.StartValidation(data[selectedGame]));
                    }
                }
                GUILayout.Space(10);

                if (GUILayout.Button("Refresh", GUILayout.Width(80)))
                {
                    MasterServer.ClearHostList();
                    MasterServer.RequestHostList(NetworkController.GameFilter());
                    // Clearing the caches makes names be filtered again for the new host list, and
                    // the selection is dropped, since the new list may hold other hosts or fewer.
                    roleIndexForHost = new Hashtable();
                    filtered = null;
                    selectedGame = -1;
                }
            }
            else
            {
                // One press can set both reminders. A join is attempted only when the game name
                // and the forum password are both filled in.
                if (GUILayout.Button("Join Game") || (Event.current.keyCode == KeyCode.Return 
                    && Event.current.type == EventType.keyUp))
                {
                    if (forumPassword == string.Empty)
                    {
                        passRemind = "<-- Don't forget to enter your password!";
                    }

                    if (gameName == string.Empty)
                    {
                        gameNameRemind = "<-- Don't forget to enter Game Name!";
                    }

                    if (gameName != string.Empty && forumPassword != string.Empty)
                    {
                        selectedGame = -1;

                        // Searches a fresh poll of the whole host list for the first exact,
                        // case-sensitive name match. The pack password is not checked here;
                        // StartValidation passes it on to the connection.
                        HostData[] hosts = MasterServer.PollHostList();

                        for (int i = 0; i < hosts.Length; i++)
                        {
                            Debug.Log("Private Game " + i + ": " + hosts[i].gameName);
                            if (hosts[i].gameName == gameName)
                            {
                                selectedGame = i;
                                break;
                            }
                        }

                        if (selectedGame != -1)
                        {
                            Event.current.Use();
                            doGUIStuff = false;
                            NetworkController.gameName = gameName;
                            StartCoroutine(this.StartValidation(hosts[selectedGame]));
                        }
                        else
                        {
                            // Reached when no polled host has that exact name, including when the
                            // host list is still empty.
                            privateGameNotExists = "That game name and password cannot be found. Please try again";
                        }
                    }
                }
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.EndVertical();
    }

    public virtual void Main(){}
}
