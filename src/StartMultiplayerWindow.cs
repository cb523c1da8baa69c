/*
 * Drives the in-game window for hosting a multiplayer game. Open shows the window, sets the
 * private or open mode and starts a network connection test. Update keeps polling that test while
 * it is still running. WindowFunction shows the test status, a network failure screen with a
 * retest button, or the setup form, depending on the test result. Start Game runs StartValidation,
 * which hides the window, validates the login, then either starts the server or shows an alert;
 * AlertDone reopens the window after a failed attempt.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StartMultiplayerWindow : MonoBehaviour
{
	public GUISkin guiSkin;

	public int windowWidth = 200;

	public int windowHeight = 225;

	/// <summary>
	/// Placeholder bounds only; Start replaces them with a rectangle centred on the screen.
	/// </summary>
	private Rect windowRect = new Rect(20f, 20f, 200f, 500f);

	public int buttonHeight = 26;

	public int buttonVSpace = 7;

	public bool doGUIStuff;

	public MultiplayerWindow mainMenu;

	private bool privateFlag;

	private string windowName;

	private string privateLabelText;

	public string gameName;

	public string hostName;

	public string password;

	public string forumPassword;

	public string username;

	/// <summary>
	/// Selected toolbar index into playerNumStrings; it is read back as maxPlayers when the game
	/// starts.
	/// </summary>
	private int playerIndex;

	public int maxPlayers = 2;

	private string[] playerNumStrings = new string[4]
	{
		"2",
		"3",
		"4",
		"5"
	};

	private ServerConnectionTester connectionTester;

	private string passwordMssg = "Enter your WolfQuest Community login. If you don't have a user account, sign up at www.packcommunity.example/bb.";

	private Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// Set when a validation attempt fails, so that AlertDone knows to show the window again once
	/// the alert closes.
	/// </summary>
	private bool wasOpen;

	private string passRemind = string.Empty;

	/// <summary>
	/// Text actually drawn in the pack password field: asterisks while painting and clicking, the
	/// real password during other events.
	/// </summary>
	private string strPasswordMask;

	private string strForumPasswordMask;

	private string maskChar = "*";

	private NetworkValidation nw;

	public static int popupListHash = "PopupList".GetHashCode();

	/// <summary>
	/// Registers this object as a listener with QuestAlert, which is how AlertDone is expected to
	/// be called.
	/// </summary>
	public virtual void Start()
	{
		mainMenu = (MultiplayerWindow)GetComponent(typeof(MultiplayerWindow));
		connectionTester = (ServerConnectionTester)UnityEngine.Object.FindObjectOfType(typeof(ServerConnectionTester));
		((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).RegisterListener(base.gameObject);
		// Integer division centres the window; for example, a 1024x768 screen with the default
		// 200x225 size gives a corner at (412, 271).
		windowRect = new Rect((Screen.width - windowWidth) / 2, (Screen.height - windowHeight) / 2, windowWidth, windowHeight);
	}

	public virtual void Update()
	{
		// While a test is pending, the tester is called every frame with false; Open and Retest
		// Network pass true instead.
		if (connectionTester.StillTesting())
		{
			connectionTester.TestConnectionAndSetNAT(false, GameType.Server);
		}
	}

	/// <summary>
	/// The argument is unboxed to bool, so passing anything other than a boxed bool throws
	/// InvalidCastException. The pack password is cleared on every open, but the login password is
	/// kept.
	/// </summary>
	public virtual void Open(object thePrivateFlag)
	{
		doGUIStuff = true;
		password = string.Empty;
		privateFlag = (bool)thePrivateFlag;
		NetworkController.privateFlag = (bool)thePrivateFlag;
		if (privateFlag)
		{
			windowName = "Start a Private Multiplayer Game";
			privateLabelText = "Give the pack password you enter here to other players to allow them to join this game.";
		}
		else
		{
			windowName = "Start an Open Multiplayer Game";
			privateLabelText = string.Empty;
		}
		Debug.Log("Bootstrapping server connection tester");
		connectionTester.TestConnectionAndSetNAT(true, GameType.Server);
	}

	public virtual void OnGUI()
	{
		if (doGUIStuff)
		{
			GUI.skin = guiSkin;
			windowRect = GUI.Window(8, windowRect, WindowFunction, windowName);
			GUI.FocusWindow(8);
			GUI.BringWindowToFront(8);
			WindowManager.otherIsOpen = true;
		}
		else
		{
			gameName = PlayerPrefs.GetString("Network Game Name", "Your pack name");
			hostName = NetworkController.localWolfName;
			WindowManager.otherIsOpen = false;
		}
	}

	/// <summary>
	/// The window is hidden while validation runs. The NetworkValidation component is added only
	/// once and reused on later attempts.
	/// </summary>
	public virtual IEnumerator StartValidation()
	{
		wasOpen = false;
		doGUIStuff = false;
		if (nw == null)
		{
			nw = (NetworkValidation)gameObject.AddComponent(typeof(NetworkValidation));
		}
		nw.Setup(username, forumPassword);
		yield return nw.StartCoroutine(nw.Validate());
		// Both failure branches set wasOpen before showing their dialog, so the form comes back
		// after the alert is dismissed. Only the success branch leaves the window closed.
		if (!nw.HasValidated())
		{
			wasOpen = true;
			((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).StartCoroutine(((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).ShowDialog(12));
		}
		else if (!string.IsNullOrEmpty(username) && nw && nw.IsValid())
		{
			NetworkController.StartServer(gameName, maxPlayers, (!privateFlag) ? string.Empty : password);
		}
		else
		{
			print("Invalid forum user");
			wasOpen = true;
			((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).StartCoroutine(((QuestAlert)UnityEngine.Object.FindObjectOfType(typeof(QuestAlert))).ShowDialog(9));
		}
	}

	/// <summary>
	/// The index argument is ignored. The window reappears only if a failed validation requested
	/// it, and the flag is cleared in every case.
	/// </summary>
	public virtual void AlertDone(int index)
	{
		Screen.lockCursor = false;
		if (wasOpen)
		{
			doGUIStuff = true;
		}
		wasOpen = false;
	}

	public virtual void WindowFunction(int windowID)
	{
		GUILayout.Space(30f);
		if (windowID != 8)
		{
			return;
		}
		// The status screen offers only Go Back until the connection test finishes.
		if (connectionTester.StillTesting())
		{
			GUILayout.Label("\n\n" + connectionTester.statusString);
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Go Back", GUILayout.Width(80f)) || (Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp))
			{
				Event.current.Use();
				doGUIStuff = false;
				mainMenu.ToggleGUI();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			return;
		}
		if (!connectionTester.serverOK)
		{
			GUILayout.Label("You may not be connected to the Internet or your computer's firewall or Internet router does not seem to be set up to allow other players to connect to your game. Check the WolfQuest manual or online FAQs for details on how to set up your system to host a multiplayer game.", "small_text");
			GUILayout.Space(30f);
			GUILayout.Label("Here's what the problem might be: " + connectionTester.statusString, "small_text");
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Retest Network", GUILayout.Width(150f)))
			{
				connectionTester.TestConnectionAndSetNAT(true, GameType.Server);
				Debug.Log("Bootstrapping server connection tester at users behest");
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(10f);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Go Back", GUILayout.Width(80f)) || (Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp))
			{
				Event.current.Use();
				doGUIStuff = false;
				mainMenu.ToggleGUI();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			return;
		}
		if (privateFlag)
		{
			GUILayout.Label("Create a game name and a password for your private game, then give that information to other players. The game name and password will not be displayed to others; they must type both to enter your game. You will be the pack leader of this game.", "small_text");
		}
		else
		{
			GUILayout.Label("Create a game name for your open game. This name will be displayed to all new players in the Join Open Game list. You will be the pack leader of this game.", "small_text");
		}
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.Label("Game Name (no spaces):");
		GUILayout.Space(10f);
		// A zero-size named text field with no visible area is drawn here, followed by a manual
		// focus check for the real game name field.
		Rect testFieldRect = default(Rect);
		GUI.SetNextControlName("testGameNameControl");
		GUI.TextField(testFieldRect, string.Empty);
		Rect gameNameRect = new Rect(200f, 90f, 165f, 20f);
		// Input.mousePosition has its origin at the bottom left, so y is flipped into GUI space.
		// The field rectangle is shifted by the window position. With the window at (300, 200),
		// the field covers x 500–665 and y 290–310, so a click at (550, 300) focuses it.
		Vector2 point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		Rect gameNameScreenRect = new Rect(gameNameRect.x + windowRect.x, gameNameRect.y + windowRect.y, gameNameRect.width, gameNameRect.height);
		int controlID = GUIUtility.GetControlID(new GUIContent("testGameNameControl"), FocusType.Keyboard);
		if (Event.current.GetTypeForControl(controlID) == EventType.MouseDown && gameNameScreenRect.Contains(point))
		{
			GUI.FocusControl("gameNameControl");
			Event.current.Use();
		}
		GUI.SetNextControlName("gameNameControl");
		// Game names are limited to 16 characters.
		gameName = GUI.TextField(gameNameRect, gameName, 16);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace);
		GUI.color = Color.white;
		GUILayout.Label(passwordMssg, "small_text");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Username:");
		GUILayout.Space(10f);
		username = GUILayout.TextField(username, 22, GUILayout.Width(200f));
		GUILayout.FlexibleSpace();
		GUILayout.Label("Password:");
		GUILayout.Space(10f);
		// Masking works by swapping the field contents. Repaint and MouseDown show one asterisk
		// per character, for example "abc" is shown as "***". Keyboard events edit the real
		// string. GUI.changed is reset first so that only an edit to this field writes back to
		// forumPassword.
		if (Event.current.type == EventType.Repaint || Event.current.type == EventType.MouseDown)
		{
			strForumPasswordMask = string.Empty;
			for (int i = 0; i < forumPassword.Length; i++)
			{
				strForumPasswordMask += maskChar;
			}
		}
		else
		{
			strForumPasswordMask = forumPassword;
		}
		GUI.changed = false;
		strForumPasswordMask = GUILayout.TextField(strForumPasswordMask, 30, GUILayout.Width(100f));
		if (GUI.changed)
		{
			forumPassword = strForumPasswordMask;
		}
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.Label("How Many Players (including yourself):");
		GUILayout.Space(10f);
		playerIndex = GUILayout.Toolbar(playerIndex, playerNumStrings, GUILayout.Width(160f));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace);
		if (privateFlag)
		{
			GUILayout.BeginHorizontal();
			GUILayout.Label("Pack Password:");
			GUILayout.Space(10f);
			// Uses the same masking swap as the login password field. Pack passwords are limited
			// to 8 characters.
			if (Event.current.type == EventType.Repaint || Event.current.type == EventType.MouseDown)
			{
				strPasswordMask = string.Empty;
				for (int j = 0; j < password.Length; j++)
				{
					strPasswordMask += maskChar;
				}
			}
			else
			{
				strPasswordMask = password;
			}
			GUI.changed = false;
			strPasswordMask = GUILayout.TextField(strPasswordMask, 8, GUILayout.Width(95f));
			if (GUI.changed)
			{
				password = strPasswordMask;
			}
			GUILayout.Space(10f);
			GUILayout.Label(passRemind);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Go Back", GUILayout.Width(80f)) || (Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp))
		{
			Event.current.Use();
			doGUIStuff = false;
			mainMenu.ToggleGUI();
		}
		GUILayout.Space(10f);
		// Return on KeyUp acts like clicking Start Game.
		if (GUILayout.Button("Start Game") || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyUp))
		{
			// The reminder is only a visible hint; the start condition below checks the same
			// requirements again.
			if (forumPassword == string.Empty || (privateFlag && password == string.Empty))
			{
				passRemind = "<-- Don't forget to enter your password!";
			}
			else
			{
				passRemind = string.Empty;
			}
			// An invalid name is replaced with the sentinel text, which the user then sees in the
			// field. The check below refuses to start while either name holds it.
			gameName = ((!Lexicon.ValidGameName(gameName)) ? "FILTERED NAME" : gameName);
			hostName = username;
			if (forumPassword != string.Empty && (!privateFlag || password != string.Empty) && gameName != "FILTERED NAME" && hostName != "FILTERED NAME")
			{
				// The name is saved before validation, so it survives even when the login is
				// rejected.
				PlayerPrefs.SetString("Network Game Name", gameName);
				maxPlayers = playerIndex + 1;
				StartCoroutine(StartValidation());
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}
