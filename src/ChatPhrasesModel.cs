using System.Collections;
using UnityEngine;

/// <summary>
/// Which chat a multiplayer game uses ("lexicon", "phrase" or "disabled"), and the phrase list.
/// </summary>
public class ChatPhrasesModel
{
	public static bool IsPrimary = false;
	public static bool IsAllChatDisabled = false;
	public static bool EnableSound = true;
	// The phrases that phrase chat offers, one a line of the bundle's list.
	public static ArrayList phrases = new ArrayList();

	public static void SetPrimaryChat(string chatMode)
	{
		IsPrimary = chatMode == "phrase";
		IsAllChatDisabled = chatMode != "phrase" && chatMode != "lexicon";
	}

	public static void Populate(string text)
	{
		phrases.Clear();
		foreach (string line in text.Split('\n')) {
			string phrase = line.Trim();
			if (phrase != string.Empty && !phrase.StartsWith("#")) phrases.Add(phrase);
		}
	}
}
