/*
 * Draws a centred quit confirmation while enabled, marking the options menu as having a child open
 * for as long as it shows.
 */
using UnityEngine;

/// <summary>
/// Quit confirmation of the options menu; enabling it opens it.
/// </summary>
[System.Serializable]
public class QuitWindow : MonoBehaviour
{
	public GUISkin guiSkin;
	public int windowWidth = 300;
	public int windowHeight = 120;
	private Rect windowRect;
	public OptionsMenu mainMenu;

	public void Start()
	{
		mainMenu = GetComponent(typeof(OptionsMenu)) as OptionsMenu;
		windowRect = new Rect((Screen.width - windowWidth) / 2, (Screen.height - windowHeight) / 2, windowWidth, windowHeight);
		// Starts hidden; OnGUI runs only once something enables the component.
		enabled = false;
	}

	public void OnGUI()
	{
		GUI.skin = guiSkin;
		// GUI.Window returns the dragged rectangle, so a moved window keeps its place.
		windowRect = GUI.Window(11, windowRect, WindowFunction, "Quit Game");
		GUI.FocusWindow(11);
		GUI.BringWindowToFront(11);
		mainMenu.childOpen = true;
	}

	public void WindowFunction(int windowID)
	{
		if (windowID != 11) return;
		GUILayout.Space(30);
		GUILayout.Label("Are you sure you want to quit?", "centered_label");
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Quit", GUILayout.Width(80)))
			Application.Quit();
		GUILayout.Space(20);
		// Escape counts on key release; the event is used so it reaches nothing else, and focus
		// goes back to window 0.
		if (GUILayout.Button("Cancel", GUILayout.Width(80)) || Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp) {
			Event.current.Use();
			enabled = false;
			mainMenu.childOpen = false;
			GUI.FocusWindow(0);
			GUI.BringWindowToFront(0);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}
