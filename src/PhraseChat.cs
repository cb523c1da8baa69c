/*
 * Shows a corner window with a scrolling transcript and, while toggled open, a grid of phrase
 * buttons. A chosen phrase travels by index to every peer, the sender included, and each peer's
 * SendPhrase looks the text up in its own list.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Phrase chat on the "Phrase Chat" object: a transcript, and while open the bundle's phrases as
/// buttons; a chosen phrase goes to every player by its index. Runs when phrase chat is primary.
/// </summary>
[System.Serializable]
public class PhraseChat : MonoBehaviour
{
	public GUISkin guiSkin;
	public int windowWidth = 300;
	public int windowHeight = 225;
	public int cornerOffset = 5;
	public int maxChatLines = 100;
	public AudioClip sendSound;

	private bool chatOpen = false;
	private ArrayList chatLines = new ArrayList();
	private Vector2 scrollPosition = Vector2.zero;

	public void Start()
	{
		// Off in single player or when another chat is primary.
		if (!GlobalState.DoNetworking || !ChatPhrasesModel.IsPrimary) enabled = false;
	}

	public void PrintLine(string msg)
	{
		chatLines.Add(msg);
		// Keeps at most maxChatLines: with 100, the 101st line drops the oldest.
		if (chatLines.Count > maxChatLines) chatLines.RemoveAt(0);
		scrollPosition.y = 65535;
	}

	[RPC]
	public void SendPhrase(string wname, int index)
	{
		// A remote index outside this peer's list is dropped.
		if (index < 0 || index >= ChatPhrasesModel.phrases.Count) return;
		PrintLine(wname + ": " + ChatPhrasesModel.phrases[index]);
		if (ChatPhrasesModel.EnableSound) audio.PlayOneShot(sendSound);
	}

	public void Update()
	{
		if (Input.GetButtonDown("Chat Toggle")) {
			chatOpen = !chatOpen;
			// The cursor is free only while chat is open, so buttons can be clicked.
			Screen.lockCursor = !chatOpen;
		}
	}

	public void OnGUI()
	{
		GUI.skin = guiSkin;
		GUI.Window(11, new Rect(cornerOffset, Screen.height - windowHeight - cornerOffset, windowWidth, windowHeight), WindowFunction, "Phrase Chat");
	}

	public void WindowFunction(int windowID)
	{
		GUILayout.Space(25);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		GUILayout.Label(string.Join("\n", (string[])chatLines.ToArray(typeof(string))), "chat_text_transcript");
		GUILayout.EndScrollView();
		if (!chatOpen) return;
		string[] texts = (string[])ChatPhrasesModel.phrases.ToArray(typeof(string));
		// Passing -1 keeps nothing selected, so a click shows only in that frame's result.
		int chosen = GUILayout.SelectionGrid(-1, texts, 2);
		if (chosen < 0) return;
		networkView.RPC("SendPhrase", RPCMode.All, NetworkController.localWolfName, chosen);
		chatOpen = false;
		Screen.lockCursor = true;
	}
}
