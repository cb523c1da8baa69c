using UnityEngine;

/// <summary>
/// Which chat a multiplayer game uses ("lexicon", "phrase" or "disabled"), and the phrase list.
/// </summary>
public class ChatPhrasesModel
{
	public static bool IsPrimary = false;
	public static bool IsAllChatDisabled = false;
	public static bool EnableSound = true;

	public static void SetPrimaryChat(string chatMode)
	{
		throw new System.NotImplementedException();
	}

	public static void Populate(string text)
	{
		throw new System.NotImplementedException();
	}
}
