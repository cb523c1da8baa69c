using UnityEngine;

/// <summary>
/// The multiplayer rules, shown with Accept and Decline before the lobby.
/// </summary>
[System.Serializable]
public class RulesGUI : MonoBehaviour
{
	public static string TextToShow;
	public static bool IsAccepted = false;

	public void ShowRules()
	{
		throw new System.NotImplementedException();
	}
}
