/*
 * Shows a modal den prompt on a GameObject it creates for itself. The two static factories build
 * the dialog, borrow the skin from an Ep2MissionDialog and the icon from a QuestAlert, lock
 * WindowManager and report ShowingSomething to MissionFSM. CleanupDialog reverses both and
 * destroys the object, and every button path goes through it. A den name of "Unknown" marks the
 * informational variant, which offers only OK.
 */
using UnityEngine;


[System.Serializable]
public class ChooseDenDialog : MonoBehaviour {
	// GUISkins
	private GUISkin guiSkin;
	
	private string explanation = "";
	
	[HideInInspector]
	public Rect windowRect;
	[HideInInspector]
	public string den;
	[HideInInspector]
	public string header;
	[HideInInspector]
	public Texture2D icon;
	
	public static Vector2 dimensions = new Vector2(450, 350);
	
	/// <summary>
	/// Both factories need an Ep2MissionDialog and a QuestAlert in the scene. The window is centred
	/// horizontally and placed a third of the way down: on a 1024-wide screen x is (1024 - 450) / 2
	/// = 287.
	/// </summary>
	public static void Instantiate(string msg, DenDescriptor den)
	{
		GameObject g = new GameObject();
		g.name = "Choose Den Dialog";
		ChooseDenDialog cdd = (ChooseDenDialog)g.AddComponent(typeof(ChooseDenDialog));
		cdd.guiSkin = ((Ep2MissionDialog)FindObjectOfType (typeof(Ep2MissionDialog))).guiSkin;
		cdd.explanation = msg;
		cdd.windowRect = new Rect((Screen.width-dimensions.x)/2, Screen.height/3,
					dimensions.x, dimensions.y);
		cdd.den = den.name;
		cdd.header = "Choose Den";
		cdd.icon = ((QuestAlert)FindObjectOfType(typeof(QuestAlert))).icon;
		WindowManager.isLocked = true;
		MissionFSM.main.RegisterEvent(MissionEvent.ShowingSomething);
	}
	
	/// <summary>
	/// Uses the den name "Unknown" so that WindowFunction shows the single OK button.
	/// </summary>
	public static void InstantiateNearby()
	{
		GameObject g = new GameObject();
		g.name = "Den Nearby Dialog";
		ChooseDenDialog cdd = (ChooseDenDialog)g.AddComponent(typeof(ChooseDenDialog));
		cdd.guiSkin = ((Ep2MissionDialog)FindObjectOfType (typeof(Ep2MissionDialog))).guiSkin;
		cdd.explanation = "There is a den nearby. If you find it, you can choose to make it your home, where you will raise your pups.";
		cdd.windowRect = new Rect((Screen.width-dimensions.x)/2, Screen.height/3,
					dimensions.x, dimensions.y);
		cdd.den = "Unknown";
		cdd.header = "Nearby Den";
		cdd.icon = ((QuestAlert)FindObjectOfType(typeof(QuestAlert))).icon;
		WindowManager.isLocked = true;
		MissionFSM.main.RegisterEvent(MissionEvent.ShowingSomething);
	}
	
	public void CleanupDialog()
	{
		WindowManager.isLocked = false;
		WindowManager.RelockCursor();
		
		MissionFSM.main.RegisterEvent(MissionEvent.DoneShowingSomething);
		Destroy (gameObject);
	}
	
	
	public void OnGUI()
	{
		GUI.skin = guiSkin;
		// The cursor is unlocked on every GUI pass for as long as the dialog exists.
		Screen.lockCursor = false;
		
		GUILayout.BeginArea(windowRect);
		// Drawn directly inside an area instead of through GUI.Window; the id 99 only satisfies
		// WindowFunction's check.
		WindowFunction(99);
		GUILayout.EndArea();
	}
	
	public void WindowFunction(int windowID)
	{
		if(windowID != 99) return;
		
		GUILayout.BeginVertical("frame");
		GUILayout.Space(5);
		GUILayout.BeginHorizontal();
		GUILayout.Space(50);
		GUILayout.Box(icon, "blank_bg", GUILayout.Height(64), GUILayout.Width(64));
		GUILayout.FlexibleSpace();
		GUILayout.Label(header, "title");
		GUILayout.FlexibleSpace();
		//invisible box to space out title's proper position
		GUILayout.Box("", "blank_bg", GUILayout.Height(64), GUILayout.Width(64));
		GUILayout.Space(50);
		GUILayout.EndHorizontal();
		GUILayout.Space(5);
		GUILayout.Label(explanation, "small_text");
		GUILayout.Space(5);

		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if(den != "Unknown")
			{
				// Return triggers the first button: the den is marked finished on the current
				// mission and registered before the dialog closes.
				if(GUILayout.Button("Make this my den", GUILayout.Width(140)) ||
					(Event.current.keyCode == KeyCode.Return &&
					Event.current.type == EventType.keyUp))
					{
						Ep2MissionManager.CurrentMission.InitGUIFinished(true);
						Ep2MissionManager.RegisteredDen = den;
						CleanupDialog ();
					}
				GUILayout.Space(5);
				if(GUILayout.Button("Keep looking", GUILayout.Width(140)))
					CleanupDialog ();
			}
			else if(GUILayout.Button("OK", GUILayout.Width(50)) ||
				(Event.current.keyCode == KeyCode.Return &&
				Event.current.type == EventType.keyUp))
			{
				CleanupDialog ();
			}
			
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5);
		GUILayout.EndVertical();
	}
}
