/*
 * Shows the story dialogs for each mission. Awake hands DialogSetup, or HideMiniMap and
 * ShowMarkTerritoryFinish, to the missions and PuppyManager as callbacks, each tied to a text key.
 * DialogSetup maps the key to a LargeDialogContent, picks the first step and enables the
 * component. OnGUI then fills the heading, body, button and image for the current step and draws
 * window 20, or window 21 for pup naming. Button presses in the window functions advance the step
 * or close the dialog, unlock WindowManager, send ExitChat and return control to the mission.
 * Nothing is drawn while flyby is true.
 */
using UnityEngine;

[System.Serializable]
public class Ep2MissionDialog : MonoBehaviour {
	public GUISkin guiSkin;
	public Vector2 dimensions = new Vector2 (600, 500);
	
	public LargeDialogContent findDenDialog;
	public LargeDialogContent defendDenDialog;
	public LargeDialogContent trainPupsDialog;
	public LargeDialogContent hungryPupsDialog;
	public LargeDialogContent markTerritoryDialog;
	public LargeDialogContent cattleRanchDialog;
	public LargeDialogContent growPupsDialog;
	public LargeDialogContent finalJourneyDialog;
	public LargeDialogContent finalTriumphDialog;
	public LargeDialogContent gotPupsDialog;
	public LargeDialogContent deadPupsDialog;
	
	public string tutorialHeadingText = "What to Do";
	public string completedHeadingText = "Mission Completed!";
	
	public Texture2D iconImage;
	
	private LargeDialogContent currentDialog;
	/// <summary>
	/// Step shown by OnGUI: 0 is the previous mission's completed text, 1 is the mission dialog (or
	/// pup naming), 2 is the tutorial. Any other value only logs a message.
	/// </summary>
	private int dialogSequence;
	
	//Dialog window stuff
	private Rect windowRect;
	private string headingText;
	private string bodyText;
	private string buttonText;
	private Texture2D image;
	
	/// <summary>
	/// Size of QuestAlert's dialog, used in place of dimensions when there is no image or the image
	/// is at most 64 pixels wide.
	/// </summary>
	private Vector2 dimSmall;
	private QuestAlert dialogs;
	
	/// <summary>
	/// Filled from PuppyManager.GetNames on first draw and indexed in step with
	/// PuppyBrains.PuppyRegistry, so each text field edits one puppy's name.
	/// </summary>
	private string[] pupNames;
	
	public bool hasFinishedMarking = false;
	
	/// <summary>
	/// While true, OnGUI draws nothing and DialogSetup defers window locking; FlyByFinished clears
	/// it.
	/// </summary>
	private bool flyby = true;
	/// <summary>
	/// While true, DialogSetup skips the completed-text step and starts at step 1.
	/// </summary>
	private bool justloaded = true;
	
	/// <summary>
	/// Set by the trainPups dialog so that step 1 shows the pup-naming window; it is cleared once
	/// names are accepted.
	/// </summary>
	private bool showGotPups = false;
	
	public void Awake() {
		//register self as a dialog function, with mission activity
		flyby = true;
		// Each key passed here must match a case in DialogSetup's switch, otherwise currentDialog
		// keeps its earlier value.
		FindDenMission.Main.MissionInitFunction = DialogSetup;
		FindDenMission.Main.IntroDialogText = "findDen";
		DefendDenMission.Main.MissionInitFunction = DialogSetup;
		DefendDenMission.Main.IntroDialogText = "defendDen";
		TrainPupsMission.Main.MissionInitFunction = HideMiniMap;
		TrainPupsMission.Main.IntroDialogText = "trainPups";
		TrainPupsMission.Main.PupsHungryFunction = DialogSetup;
		TrainPupsMission.Main.PupsHungryText = "hungryPups";
		MarkTerritoryMission.Main.MissionInitFunction = DialogSetup;
		MarkTerritoryMission.Main.IntroDialogText = "markTerritory";
		MarkTerritoryMission.Main.CompletedCallback = ShowMarkTerritoryFinish;
		CattleRanchMission.Main.MissionInitFunction = DialogSetup;
		CattleRanchMission.Main.IntroDialogText = "cattleRanch";
		GrowPupsMission.Main.MissionInitFunction = DialogSetup;
		GrowPupsMission.Main.IntroDialogText = "growPups";
		FinalJourneyMission.Main.MissionInitFunction = DialogSetup;
		FinalJourneyMission.Main.IntroDialogText = "finalJourney";
		FinalJourneyMission.Main.MissionTriumphFunction = DialogSetup;
		FinalJourneyMission.Main.TriumphDialogText = "finalTriumph";
		PuppyManager.AllPupsDiedFunction = DialogSetup;
		PuppyManager.AllPupsDiedText = "deadPups";
		
		dialogs = FindObjectOfType(typeof(QuestAlert)) as QuestAlert;
		// Disabled so OnGUI stays idle until a callback sets up a dialog and enables it.
		enabled = false;
	}
	
	public void HideMiniMap (string dialogText, Ep2Mission currentMission) {
		// Hides the territory map first, then shows the trainPups dialog the same way as every
		// other mission.
		TerritoryQuality t = FindObjectOfType(typeof(TerritoryQuality)) as TerritoryQuality;
		t.ShowHideMap(false);
		DialogSetup(dialogText, currentMission);
	}
	
	public void DialogSetup (string dialogText, Ep2Mission currentMission) {

		// A mission whose ToString starts with "Cattle Ranch" bypasses the first-run and
		// final-journey checks below.
		bool showPointless = currentMission.ToString().StartsWith("Cattle Ranch"); //do we want to show a dialogue even if, for example, someone jsut died
		
		// Otherwise a dialog only shows on the mission's first run, when the howl-start is not
		// armed, and while the final journey is inactive (dead pups excepted).
		if (showPointless || (currentMission.FirstRun && !WolfWalker.singleton.startFinalJourneyMissionOnHowl && (!FinalJourneyMission.Main.MissionIsActive || dialogText=="deadPups"))) {
			switch (dialogText) {
				case "findDen":
					currentDialog = findDenDialog;
					break;
				case "defendDen":
					currentDialog = defendDenDialog;
					break;
				case "trainPups":
					currentDialog = trainPupsDialog;
					pupNames = null;
					showGotPups = true;
					break;
				case "hungryPups":
					currentDialog = hungryPupsDialog;
					break;
				case "markTerritory":
					currentDialog = markTerritoryDialog;
					break;
				case "cattleRanch":
					currentDialog = cattleRanchDialog;
					break;
				case "growPups":
					currentDialog = growPupsDialog;
					break;
				case "finalJourney":
					currentDialog = finalJourneyDialog;
					break;
				case "finalTriumph":
					currentDialog = finalTriumphDialog;
					break;
				case "deadPups":
					currentDialog = deadPupsDialog;
					break;
			}
			
			Debug.Log("showing got pups? "+showGotPups);
			
			// For example, a dialog with completed text that is reached after an earlier dialog
			// was closed (justloaded false) opens at step 0; right after loading it opens at step
			// 1.
			if (currentDialog.previousMissionCompletedText && !justloaded) {
				dialogSequence = 0;
			}
			else {
				dialogSequence = 1;
			}
			
			dimSmall = (FindObjectOfType(typeof(QuestAlert)) as QuestAlert).dimensions;
			// Unity's overloaded comparison treats a destroyed component as null, so this skips
			// enabling one that no longer exists.
			if (this != null)
				enabled = true;
			
			if (currentDialog.musicTrack != string.Empty) {
				MusicFSM.main.BlipTrack(currentDialog.musicTrack);
			} else if (Application.isEditor) {
				Debug.Log("No music for "+currentDialog.headingText);
			}
			
			// During the flyby, locking and EnterChat are left to FlyByFinished, which runs them
			// if a dialog is enabled by then.
			if (!flyby) {
				WindowManager.isLocked = true;
				MissionFSM.main.RegisterEvent(MissionEvent.EnterChat);
			}
		} else if (dialogText == "finalTriumph") {
			// A repeat triumph is shown straight at step 1, and only once the camera spiral is
			// done; otherwise nothing changes.
			if (WolfCamera.spiralFinished) {
				currentDialog = finalTriumphDialog;
				dialogSequence = 1;
				enabled = true;
			}
		} else {
			// No dialog will show, so the mission is told its intro GUI is finished right away.
			currentMission.InitGUIFinished(true);
			enabled = false;
		}
		

	}
	
	public void ShowMarkTerritoryFinish () {
		// hasFinishedMarking makes this run once; it reuses trainPupsDialog from step 0, and
		// WindowFunction's hasFinishedMarking branch handles its button.
		if (!hasFinishedMarking) {
			hasFinishedMarking = true;
			currentDialog = trainPupsDialog;
			dialogSequence = 0;
			enabled = true;
		}
	}
	
	public void FlyByFinished (bool fin) {
		// Resetting justloaded means the next dialog set up skips its completed-text step.
		flyby = false;
		justloaded = true;
		// A dialog set up during the flyby now locks windows and enters chat, which DialogSetup
		// skipped.
		if (enabled == true) {
			WindowManager.isLocked = true;
			MissionFSM.main.RegisterEvent(MissionEvent.EnterChat);
		}
	}
	
	public void OnGUI () {
		if (flyby) return;
		
		GUI.skin = guiSkin;

		
		switch (dialogSequence) {
			case 0: //show previous mission completed text/handing of treasure
				headingText = completedHeadingText;
				bodyText = currentDialog.previousMissionCompletedText.text;
				buttonText = "OK";
				image = iconImage;
				break;
			case 1:  //show mission dialog
				if (showGotPups) {
					headingText = gotPupsDialog.headingText;
					bodyText = gotPupsDialog.bodyText.text;
					// DialogSetup resets pupNames to null, so names are fetched once per trainPups
					// setup and edits survive later frames.
					if (pupNames==null) pupNames = PuppyManager.GetNames();
					if (Ep2MissionManager.CanNamePups)
						buttonText = gotPupsDialog.buttonText;
					else buttonText = "OK";
					image = gotPupsDialog.image;
				} else {
					headingText = currentDialog.headingText;
					bodyText = currentDialog.bodyText.text;
					buttonText = currentDialog.buttonText;
					image = currentDialog.image;
				}
				break;
			case 2: //show tutorial text
				headingText = tutorialHeadingText;
				if (currentDialog.tutorialText) bodyText = currentDialog.tutorialText.text;
				buttonText = "Done";
				if (currentDialog.tutorialImage) image = currentDialog.tutorialImage;
				else image = iconImage;
				break;
			default:
				Debug.Log("Dialog sequence not set");
				break;
		}
		
		
		// Example: a 128-pixel-wide image gives a 600 by 500 window centred at one sixth of screen
		// height; no image, or one 64 pixels wide, gives QuestAlert's size at one third.
		if (image && image.width>64)
			windowRect = new Rect((Screen.width - dimensions.x) / 2, Screen.height/6, dimensions.x, dimensions.y);
		else
			windowRect = new Rect((Screen.width - dimSmall.x) / 2, Screen.height/3, dimSmall.x, dimSmall.y);
		
		// The two windows use different IDs, and each window function returns at once for the
		// other's ID.
		if (showGotPups && dialogSequence==1) {
			windowRect = GUI.Window (21, windowRect, GotPupsWindowFunction, string.Empty, "blank_bg");
			GUI.FocusWindow(21);
			GUI.BringWindowToFront(21);
		} else {
			windowRect = GUI.Window (20, windowRect, WindowFunction, string.Empty, "blank_bg");
			GUI.FocusWindow(20);
			GUI.BringWindowToFront(20);
		}
	}
	
	public void WindowFunction (int windowID) {
		if (windowID != 20) return;
		
		// Frees the cursor on every frame the dialog is drawn; RelockCursor restores it on close.
		Screen.lockCursor = false;
		
		GUILayout.BeginVertical("frame");
		GUILayout.Space(5);

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(headingText, "title");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(10);
		
		GUILayout.Label(bodyText, "small_text");
		
		if (image) {
			GUILayout.Space(10);
			GUILayout.Box(image, "blank_bg", GUILayout.Height(image.height), GUILayout.Width(image.width));
		}
		
		GUILayout.Space(10);
		
		
		GUILayout.EndHorizontal();
		
		GUILayout.Space(15);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		// The cancel button appears only at step 1 and only when it has text. It closes the
		// dialog, then reloads for dead pups, exits the mission for most dialogs, and just closes
		// for the final journey.
		if (dialogSequence == 1) {
			if (currentDialog.cancelButtonText != string.Empty) {
				if (GUILayout.Button(currentDialog.cancelButtonText)) {
					enabled = false;
					WindowManager.isLocked = false;
					MissionFSM.main.RegisterEvent(MissionEvent.ExitChat);
					WindowManager.RelockCursor();
					
					if (currentDialog == deadPupsDialog) {
						var o = FindObjectOfType(typeof(OptionsMenu)) as OptionsMenu;
						o.ForceLoadDialog();
					} else if (currentDialog != finalJourneyDialog)
						Ep2MissionManager.CurrentMission.MissionExit();
						
					GUILayout.Space(20);
				}
			}
		}
		
		// While the final journey is active, the dead-pups dialog gets no main button, so only
		// cancel closes it.
		if (!FinalJourneyMission.Main.MissionIsActive || currentDialog != deadPupsDialog) {
			// A Return key-up counts the same as clicking the button.
			if(GUILayout.Button(buttonText) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyUp)) {
				// Dead pups resets play to the train-pups mission. The post-marking trainPups
				// dialog shows alert 19, flags the loader and moves the marking mission to spring.
				if ( currentDialog == deadPupsDialog
				 || (currentDialog == trainPupsDialog && hasFinishedMarking) ) {
					
					enabled = false;
					WindowManager.isLocked = false;
					MissionFSM.main.RegisterEvent(MissionEvent.ExitChat);
					WindowManager.RelockCursor();
					
					if (currentDialog == deadPupsDialog)
					Ep2MissionManager.ResetToTrainPups();
					else {
						dialogs.StartCoroutine(dialogs.ShowAlert(19));
						Loader.IsJustFromMarking = true;
						MarkTerritoryMission.Main.ToSpring();
					}
					
				} else {
					if (Application.isEditor) Debug.Log("desq: "+dialogSequence+", curr: "+currentDialog.headingText);
					// Advancing goes 0 to 1; 1 to 2 only when tutorial text exists and tutorials
					// are on; any other case closes. So a dialog with no tutorial closes after
					// step 1.
					if (dialogSequence==0) dialogSequence++;
					else if (dialogSequence==1 && currentDialog.tutorialText && dialogs.TutorialsOn()) {
						dialogSequence++;
						justloaded = false;
					} else {
						enabled = false;
						justloaded = false;
						WindowManager.isLocked = false;
						MissionFSM.main.RegisterEvent(MissionEvent.ExitChat);
						WindowManager.RelockCursor();
						// On close, an unloaded final journey arms the howl-start and forces a
						// save; the triumph completes the game; a current final journey mission
						// only arms the howl; anything else disarms it and tells the mission its
						// intro GUI is finished.
						if (currentDialog == finalJourneyDialog && !Ep2MissionManager.LoadedFinalJourney) {
							Debug.Log("Enable start final journey on Howl");
							(FindObjectOfType(typeof(WolfWalker)) as WolfWalker).startFinalJourneyMissionOnHowl = true;
							var o = FindObjectOfType(typeof(OptionsMenu)) as OptionsMenu;
							o.ForceSaveDialog();
						} else if (currentDialog == finalTriumphDialog) {
							Ep2MissionManager.GameCompleted();
							Screen.lockCursor = false;
						} else if (Ep2MissionManager.CurrentMission == FinalJourneyMission.Main) {
							Debug.Log("Enable start final journey on Howl");
							(FindObjectOfType(typeof(WolfWalker)) as WolfWalker).startFinalJourneyMissionOnHowl = true;
						} else {
							Debug.Log("Disable start final journey on Howl");
							(FindObjectOfType(typeof(WolfWalker)) as WolfWalker).startFinalJourneyMissionOnHowl = false;
							Ep2MissionManager.CurrentMission.InitGUIFinished(true);
						}
					}
				}
			}
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.EndVertical();
		
	}
	
	//got pups function
	public void GotPupsWindowFunction (int windowID) {
		if (windowID != 21) return;
		
		Screen.lockCursor = false;
		
		GUILayout.BeginVertical("frame");
		GUILayout.Space(5);

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(headingText, "title");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(10);
		
		GUILayout.Label(bodyText, "small_text");
		
		if (image) {
			GUILayout.Space(10);
			GUILayout.Box(image, "blank_bg", GUILayout.Height(image.height), GUILayout.Width(image.width));
		}
		
		GUILayout.Space(10);
		
		
		GUILayout.EndHorizontal();
		
		GUILayout.Space(15);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		
		
		
		
		// One field per registered puppy, at most 8 characters each, shown as plain labels when
		// naming is not allowed.
		for (int i = 0; i < PuppyBrains.PuppyRegistry.Count; i++) {
			if (Ep2MissionManager.CanNamePups)
				pupNames[i] = GUILayout.TextField(pupNames[i], 8, "textfield_small", GUILayout.Width(80));
			else
				GUILayout.Label(pupNames[i], "small_text", GUILayout.Width(80));
			
			GUILayout.Space(10);
		}
		
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		
		
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		
		
		
		if (GUILayout.Button(buttonText) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyUp)) {
			Debug.Log("clicked");
			bool allvalid = true;
			// Marks the event as used so other GUI code this frame does not act on the same click
			// or Return.
			Event.current.Use();
			// Any name the filter changes is replaced in the field and the window stays open, so
			// the player sees the result; a second press accepts it once the filter leaves every
			// name unchanged.
			if (Lexicon.FilterNamesInSP && Ep2MissionManager.CanNamePups) {
				for (int i = 0; i < PuppyBrains.PuppyRegistry.Count; i++)
					if (pupNames[i] != Lexicon.FilteredName(pupNames[i])) {
						pupNames[i] = Lexicon.FilteredName(pupNames[i]);
						allvalid = false;
					}
			}
			if (allvalid) {
				if (Ep2MissionManager.CanNamePups)
					PuppyManager.SetNames(pupNames);
				// Clearing this makes the next OnGUI show the normal trainPups step 1 in window
				// 20.
				showGotPups = false;
			}
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Space(10);
		
		GUILayout.EndVertical();
		
	}
}
