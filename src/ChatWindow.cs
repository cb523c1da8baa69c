/*
 * Shows a chat window in the lower-left corner and relays typed lines to every peer over Unity
 * networking. Update opens the chat on the "Chat Toggle" button by setting chatActive and
 * focusChat. OnGUI then draws the taller activeRect window, and WindowFunction focuses the text
 * field and sends the line through the SendChatMessage RPC. Each receiving peer runs fprint, which
 * filters the text through Lexicon and hands it to println and print. Those keep a capped list of
 * lines and the chatTranscript built from it. chatActive is static, so every instance shares it.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

[System.Serializable]
public class ChatWindow : MonoBehaviour
{
	public bool debugMode = false;
	public bool beepEnabled = false;
	public GUISkin guiSkin;
	public int windowWidth = 200;
	public int windowHeight = 225;
	private Rect windowRect = new Rect(20, 20, 200, 500);
	public int windowStartV;
	public int buttonHeight = 26;
	public int buttonVSpace = 7;
	
	public bool doGUIStuff = false;
	public static bool chatActive = false;
	
	public OptionsMenu mainMenu;
	
	private string windowName;
	public string gameName = "pack or forum name";
	
	public string chatTranscript;
	public string chatText = "";
	
	public int cornerOffset = 5;
	public static ChatWindow main;
	
	public int maxChatLines = 100;
	
	
	private WorldMap map;
	
	private GUIStyle windowStyle;
	private Regex reWhiteSpace;
	
	private ArrayList chatLines = new ArrayList();
	
	public string[] endings;
	public string[] killStrings = new string[] {"(s)", "[s]", "*", "@", "$"};
	
	private KeyboardLegendWindow help;
	private HelpWindow textHelp;
	
	public int activeHeight = 200;
	private Rect activeRect;
	
	public AudioClip sendSound;
	public float sendSoundVol = 0.8f;
	
	private bool focusChat = false;
	Rect currentRect = new Rect();
	Vector2 scrollPosition = Vector2.zero;
	string newChatText = "";
	int numTranscriptLines;
	
	public void Start ()
	{
		// The first instance to start becomes main. The component then turns itself off unless
		// networking is on, this peer is not ChatPhrasesModel's primary and all-chat is not
		// disabled, or debugMode is set. When it is off, none of the setup below runs.
		if(!main) main = this;
		if ((GlobalState.DoNetworking && !ChatPhrasesModel.IsPrimary &&
			!ChatPhrasesModel.IsAllChatDisabled) || debugMode)
		{}
		else{
			enabled = false;
			return;
		}

		audio.volume = sendSoundVol;
		
		map = (WorldMap)FindObjectOfType (typeof(WorldMap));
		help = (KeyboardLegendWindow)FindObjectOfType (typeof(KeyboardLegendWindow));
		textHelp = (HelpWindow)FindObjectOfType (typeof(HelpWindow));
		
		doGUIStuff = true;
		
		windowStartV = Screen.height - windowHeight - cornerOffset;
		
		// Matches strings made only of whitespace; WindowFunction uses it to refuse blank
		// messages.
		reWhiteSpace = new Regex(@"^\s+$");
		Lexicon.PopulateKillStrings(killStrings);
		
		// Copies the skin's window style, so the padding changes below touch only this window.
		windowStyle = new GUIStyle(guiSkin.GetStyle("window"));
		windowStyle.padding.left = 10;
		windowStyle.padding.right = 10;
		windowStyle.padding.bottom = 5;
		
		windowRect = new Rect(cornerOffset, windowStartV, windowWidth, windowHeight);
		// With the defaults and a 768-pixel screen, windowStartV is 768 - 225 - 5 = 538.
		// activeRect then starts 200 pixels higher at 338 and is 425 tall, so the open window
		// grows upward and keeps its bottom edge.
		activeRect = new Rect(cornerOffset, windowStartV - activeHeight, windowWidth, windowHeight + activeHeight);
		
	}
	
	/// <summary>
	/// The window title is set only here, so it has no text until this is called.
	/// </summary>
	public void SetGameName (string nm)
	{
		gameName = nm;
		windowName = gameName + " Chat";
	}
	
	public void Update()
	{
		// While chat is open, input axes are reset every frame, so keys typed into chat give no
		// axis input to other scripts.
		if(chatActive) Input.ResetInputAxes();
		if(GlobalState.DoNetworking || networkView.isMine || debugMode)
			if(!chatActive && (Input.GetButtonDown("Chat Toggle")) )
			{
				chatActive = true;
				Screen.lockCursor = false;
				focusChat = true;
			}
	}
	
	/// <summary>
	/// Drops a message whose filtered form equals Lexicon.FilteredStr. Otherwise it prints the
	/// filtered text, not the raw one, prefixed by the sender name.
	/// </summary>
	public void fprint(string wname, string msg)
	{
		string filteredMsg = Lexicon.Filter(msg, endings);
		if(filteredMsg != Lexicon.FilteredStr) { println(wname+": "+filteredMsg); }
	}
	
	/// <summary>
	/// Plays the send sound only when this network view is owned locally and sound is enabled, then
	/// appends the line to both chatLines and the transcript.
	/// </summary>
	public void print(string msg)
	{
		if(networkView.isMine && ChatPhrasesModel.EnableSound)
			audio.PlayOneShot(sendSound);
		Debug.Log(msg);
		
		chatLines.Add(msg);
		
		// With maxChatLines at 100, the 101st line removes the 1 oldest entry and the transcript
		// is rebuilt from the remaining 100. Below the cap the line is just appended.
		if(chatLines.Count > maxChatLines)
		{
			chatLines.RemoveRange(0, chatLines.Count-maxChatLines);
			chatTranscript = "";
			foreach(string line in chatLines)
			{
				chatTranscript += line;
			}
		} else chatTranscript += msg;
		
		scrollPosition.y = 65535; //scroll to bottom. :-)
	}
	
	public void println(string msg)
	{
		print(msg+"\n");
	}
	
	/// <summary>
	/// Runs on every peer, the sender included, through RPCMode.All in WindowFunction; the text is
	/// filtered on receipt.
	/// </summary>
	[RPC]
	public void SendChatMessage(string wname, string message)
	{
		fprint(wname, message);
	}
	
	public void OnGUI()
	{
		if(doGUIStuff)
		{
			GUI.skin = guiSkin;
			if(chatActive) {
				// While chat is open the window uses the taller rect and is focused and raised
				// every frame, so keystrokes reach the text field.
				currentRect = GUI.Window(10, activeRect, WindowFunction, windowName, windowStyle);
				GUI.FocusWindow(10);
				GUI.BringWindowToFront(10);
			}
			else {
				currentRect = GUI.Window(10, windowRect, WindowFunction, windowName, windowStyle);
				// When chat is closed, focus goes to a fixed window id chosen by the first of the
				// map, keyboard legend or text help whose doGUIStuff is set.
				if(map && map.doGUIStuff)
					GUI.FocusWindow(5);
				else if(help && help.doGUIStuff)
					GUI.FocusWindow(33);
				else if(textHelp && textHelp.doGUIStuff)
					GUI.FocusWindow (4);
			}
		}
	}
	
	public void WindowFunction(int windowID) {
		if(windowID != 10) return;
		
		
		GUILayout.Space(25);
		
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		GUILayout.Label(chatTranscript, "chat_text_transcript");
		GUILayout.EndScrollView();


		if(chatActive)
		{
			//Horizontal group
			GUILayout.BeginHorizontal();
				
				GUI.SetNextControlName("ChatText");
				chatText = GUILayout.TextField(chatText, 100, "chat_text_field"); //100 chars
				
				// focusChat is set once by Update, so the field gets focus and the view jumps to
				// the newest line only on the first frame after opening.
				if(focusChat) {
					GUI.FocusControl("ChatText");
					scrollPosition.y = 65535; //scroll to bottom. :-)
					focusChat = false;
				}
				GUILayout.Space(7);
				// Either the Send button or releasing Return sends. The event is consumed so the
				// key-up is not handled again by other controls.
				if(GUILayout.Button("Send", GUILayout.Width(53))  ||
					(Event.current.keyCode == KeyCode.Return &&
					Event.current.type == EventType.keyUp))
				{
					Event.current.Use();
					newChatText = Lexicon.Filter(chatText, endings);
					// If the filtered text contains FilteredStr, nothing is sent and the field
					// shows the filtered text instead.
					if(!newChatText.Contains(Lexicon.FilteredStr)) {
						// Blank or whitespace-only text is not sent, yet the field is still
						// cleared and chat still closes.
						if(!reWhiteSpace.IsMatch(chatText) && chatText.Trim () != "")
							if(!debugMode) networkView.RPC("SendChatMessage", RPCMode.All, NetworkController.localWolfName, chatText);
							else SendChatMessage("debug", chatText);
						chatText = "";
						
						// The cursor is locked again only when none of the map, legend or help
						// windows is showing, and never in debug mode.
						if(!map || !map.doGUIStuff)
						if(!help || !help.doGUIStuff)
						if(!textHelp || !textHelp.doGUIStuff)
							if(!debugMode) Screen.lockCursor = true;
						// In debug mode chat stays open after sending, and the message is
						// delivered locally under the name "debug" rather than over the network.
						if(!debugMode) chatActive = false;	
					}
					else
						chatText = newChatText;
				}
				
				
			GUILayout.EndHorizontal();
		}
		
	}
	
}
