/*
 * Shows one numbered dialog, alert and tutorial at a time from the matching content tables, each
 * drawn by OnGUI in its own window. The coroutines set an index that OnGUI reads, and -1 means
 * nothing of that kind is up. Dialogs stay until the player presses their button; alerts and
 * tutorials hide after a set time, or earlier through a button if their entry has one.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Numbered dialogs, alerts and tutorials. When a dialog closes, every registered listener gets
/// AlertDone(index).
/// </summary>
[System.Serializable]
public class QuestAlert : MonoBehaviour
{
	public bool showTutorials = true;
	public bool doGUIStuff = false;
	public Vector2 dimensions;
	public Texture2D icon;
	public GUISkin guiSkin;
	// Content by index; an index with no entry shows an empty box with an "OK" button.
	public DialogContent[] dialogs;
	public DialogContent[] alerts;
	public DialogContent[] tutorials;
	public float alertTime = 4;
	public float tutorialTime = 15;

	private ArrayList listeners = new ArrayList();
	private int dialogIndex = -1;
	private int alertIndex = -1;
	private int tutorialIndex = -1;
	private int alertCount = 0;
	private int tutorialCount = 0;

	public void Awake()
	{
		// Any stored value other than "True" turns tutorials off; with nothing stored they stay
		// on.
		showTutorials = PlayerPrefs.GetString("Show Tutorials", "True") == "True";
		if (dimensions == Vector2.zero) dimensions = new Vector2(400, 220);
	}

	/// <summary>
	/// Waits for an open dialog to close, then waits again until this one closes, so a caller
	/// yielding on it resumes only after the player pressed the button.
	/// </summary>
	public IEnumerator ShowDialog(int index)
	{
		while (doGUIStuff) yield return null;
		dialogIndex = index;
		doGUIStuff = true;
		WindowManager.UnlockCursor();
		while (doGUIStuff) yield return null;
	}

	public IEnumerator ShowAlert(int index)
	{
		// Each alert takes a new count, so only the latest one's timer clears the box: with
		// alertTime 4, alerts at 0 s and 2 s stay up until 6 s, the first timer finding its count
		// outdated.
		int shown = ++alertCount;
		alertIndex = index;
		yield return new WaitForSeconds(alertTime);
		if (shown == alertCount) alertIndex = -1;
	}

	public IEnumerator ShowTutorial(int index)
	{
		if (!showTutorials) yield break;
		while (tutorialIndex != -1) yield return null;
		// Checked again because tutorials may have been switched off while this one waited for the
		// shown one to go.
		if (!showTutorials) yield break;
		int shown = ++tutorialCount;
		tutorialIndex = index;
		yield return new WaitForSeconds(tutorialTime);
		if (shown == tutorialCount) tutorialIndex = -1;
	}

	public void RegisterListener(GameObject go)
	{
		// Destroyed listeners compare false and are dropped, and an object already registered is
		// not added twice.
		for (int i = listeners.Count - 1; i >= 0; i--)
			if (!(GameObject)listeners[i]) listeners.RemoveAt(i);
		if (!listeners.Contains(go)) listeners.Add(go);
	}

	public void ShowTutorials(bool on)
	{
		showTutorials = on;
		if (!on) tutorialIndex = -1;
	}

	public bool TutorialsOn()
	{
		return showTutorials;
	}

	private static DialogContent Content(DialogContent[] table, int index)
	{
		if (table != null && index >= 0 && index < table.Length && table[index] != null) return table[index];
		return new DialogContent();
	}

	private Rect Centred()
	{
		return new Rect((Screen.width - dimensions.x) / 2, Screen.height / 3, dimensions.x, dimensions.y);
	}

	public void OnGUI()
	{
		if (guiSkin) GUI.skin = guiSkin;
		if (tutorialIndex != -1)
			GUI.Window(42, new Rect(Screen.width - dimensions.x - 10, 10, dimensions.x, dimensions.y), TutorialWindow, string.Empty, "blank_bg");
		if (alertIndex != -1)
			GUI.Window(41, Centred(), AlertWindow, string.Empty, "blank_bg");
		// Refocused and raised every frame so the dialog stays over the alert and tutorial
		// windows.
		if (doGUIStuff) {
			GUI.Window(40, Centred(), DialogWindow, string.Empty, "blank_bg");
			GUI.FocusWindow(40);
			GUI.BringWindowToFront(40);
		}
	}

	// Heading, icon and body of one entry; returns whether its button was pressed.
	private bool DrawContent(DialogContent content, string defaultButton)
	{
		GUILayout.BeginVertical("frame");
		GUILayout.Label(content.headingText == null ? string.Empty : content.headingText, "title");
		GUILayout.BeginHorizontal();
		if (icon) GUILayout.Box(icon, "blank_bg", GUILayout.Width(64), GUILayout.Height(64));
		GUILayout.Label(content.bodyText ? content.bodyText.text : string.Empty, "small_text");
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		bool pressed = false;
		// An empty button text falls back to the default, so dialogs always get "OK", while alerts
		// and tutorials get a button only when their entry names one.
		string buttonText = (content.buttonText == null || content.buttonText == string.Empty) ? defaultButton : content.buttonText;
		if (buttonText != string.Empty) {
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			pressed = GUILayout.Button(buttonText);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
		return pressed;
	}

	public void DialogWindow(int windowID)
	{
		if (!DrawContent(Content(dialogs, dialogIndex), "OK")) return;
		doGUIStuff = false;
		WindowManager.RelockCursor();
		// A copy is walked, so a listener that registers during AlertDone does not change the list
		// being enumerated.
		foreach (GameObject go in listeners.ToArray())
			if (go) go.SendMessage("AlertDone", dialogIndex, SendMessageOptions.DontRequireReceiver);
	}

	public void AlertWindow(int windowID)
	{
		if (DrawContent(Content(alerts, alertIndex), string.Empty)) alertIndex = -1;
	}

	public void TutorialWindow(int windowID)
	{
		if (DrawContent(Content(tutorials, tutorialIndex), string.Empty)) tutorialIndex = -1;
	}
}
