using UnityEngine;

/// <summary>
/// The multiplayer rules, shown with Accept and Decline before the lobby.
/// </summary>
[System.Serializable]
public class RulesGUI : MonoBehaviour
{
	public static string TextToShow;
	// True unless the rules were declined; the lobby closes when it is false.
	public static bool IsAccepted = false;
	public GUISkin guiSkin;
	public int windowWidth = 500;
	public int windowHeight = 400;

	private bool doGUIStuff = false;
	private Vector2 scrollPosition = Vector2.zero;

	public void ShowRules()
	{
		IsAccepted = true;
		doGUIStuff = true;
	}

	public void OnGUI()
	{
		if (!doGUIStuff) return;
		GUI.skin = guiSkin;
		GUI.Window(12, new Rect((Screen.width - windowWidth) / 2, (Screen.height - windowHeight) / 2, windowWidth, windowHeight), WindowFunction, "Multiplayer Rules");
		GUI.FocusWindow(12);
		GUI.BringWindowToFront(12);
	}

	public void WindowFunction(int windowID)
	{
		GUILayout.Space(30);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		GUILayout.Label(TextToShow == null ? string.Empty : TextToShow, "small_text");
		GUILayout.EndScrollView();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Decline")) {
			IsAccepted = false;
			doGUIStuff = false;
		}
		GUILayout.Space(10);
		if (GUILayout.Button("Accept")) doGUIStuff = false;
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}
