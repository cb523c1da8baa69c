/*
 * Shows a centered in-game settings window for the quality level, weather, music volume, steering
 * sensitivity and several display toggles, and stores these settings in PlayerPrefs. Start loads
 * the saved flags and finds the sibling OptionsMenu and AveragedFPS components, then disables this
 * component, so OnGUI draws nothing until another script enables it. SetWolf must run before the
 * window is drawn, because it supplies the PlayerControlState whose bounds and default drive the
 * steering slider, and it also applies landscape quality through LandscapeQualityManager. Widget
 * values take effect once GUI.changed is set. The Done button or a released Return key saves the
 * values, disables this component and re-enables the options menu.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
namespace AssemblyUnityScript
{
[System.Serializable]
public class QualityMenu : MonoBehaviour
{
	public GUISkin guiSkin;
	/// <summary>
	/// Per-level tables are indexed 0 to 5 in the same order as qualityStrings and Unity's
	/// QualityLevel values, Fastest through Fantastic.
	/// </summary>
	public float[] drawDistances;
	public float[] treeDrawDistances;
	public float[] treeFadeLengths;
	public float[] treeBillboardDistances;
	public float[] detailDrawDistances;
	public float[] splatDrawDistances;
	public int[] maxTreeCounts;
	public float[] pixelErrors;
	public float[] fogLevels;
	public bool[] waterAnimations;
	public bool[] waterAlwayRenders;
	public int[] waterModes;
	public int windowWidth;
	public int windowHeight;
	/// <summary>
	/// Start replaces this with a screen-centered rectangle, and GUI.Window returns the dragged
	/// position each frame, which is stored back here.
	/// </summary>
	private Rect windowRect;
	public int buttonHeight;
	public int buttonVSpace;
	private OptionsMenu mainMenu;
	private AveragedFPS fpsCounter;
	private Terrain theTerrain;
	private MusicFSM volumeControl;
	/// <summary>
	/// volumeSetting is the applied volume that the slider reads from; newVol holds the slider's
	/// output until the GUI.changed block pushes it to MusicFSM and copies it here.
	/// </summary>
	private float volumeSetting;
	private float newVol;
	private QuestAlert dialogs;
	private float newSteerScale;
	private float steerScale;
	private PlayerControlState playerControl;
	private WeatherHelper weatherHelper;
	public bool doGUIStuff;
	private float drawDist;
	private float detailDist;
	public bool hideHUD;
	/// <summary>
	/// Holds the Hide HUD toggle's output, which is compared with hideHUD after layout so that
	/// switching the HUD back on can be reported to the options menu.
	/// </summary>
	private bool newhideHUD;
	private string[] qualityStrings;
	private QualityLevel userQualitySetting;
	public bool shadowsEnabled;
	public bool waterEnabled;
	/// <summary>
	/// CheckForLQM finds this lazily and caches it; if the scene has none it stays null, and each
	/// later check searches again.
	/// </summary>
	private LandscapeQualityManager lqm;
	public QualityMenu()
	{
		drawDistances = new float[]{500f, 800f, 1000f, 1500f, 2000f, 3000f};
		treeDrawDistances = new float[]{250f, 500f, 1000f, 1500f, 2000f, 2000f};
		treeFadeLengths = new float[]{0f, 2f, 5f, 10f, 15f, 20f};
		treeBillboardDistances = new float[]{0f, 20f, 35f, 50f, 75f, 100f};
		detailDrawDistances = new float[]{0f, 10f, 25f, 50f, 75f, 100f};
		splatDrawDistances = new float[]{2f, 10f, 20f, 50f, 150f, 300f};
		maxTreeCounts = new int[]{10, 25, 50, 75, 100, 200};
		pixelErrors = new float[]{80f, 60f, 40f, 20f, 10f, 5f};
		fogLevels = new float[]{0.0015f, 0.0012f, 0.001f, 0.0009f, 0.0009f, 0.0009f};
		waterAnimations = new bool[]{false, false, false, false, true, true};
		waterAlwayRenders = new bool[]{false, false, false, true, true, true};
		waterModes = new int[]{0, 0, 0, 0, 1, 2};
		windowWidth = 500;
		windowHeight = 300;
		windowRect = new Rect(20, 20, 500, 300);
		buttonHeight = 26;
		buttonVSpace = 7;
		volumeSetting = 0.5f;
		qualityStrings = new string[]{"Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic"};
	}
	public virtual void Awake()
	{
		// Cached so WindowFunction can compare the toolbar's choice with the active level.
		userQualitySetting = QualitySettings.currentLevel;
	}
	public virtual void Start()
	{
		((WolfMeters)FindObjectOfType(typeof(WolfMeters))).RegisterListener(gameObject);
		theTerrain = (Terrain)FindObjectOfType(typeof(Terrain));
		mainMenu = (OptionsMenu)GetComponent(typeof(OptionsMenu));
		fpsCounter = (AveragedFPS)GetComponent(typeof(AveragedFPS));
		volumeControl = (MusicFSM)FindObjectOfType(typeof(MusicFSM));
		volumeSetting = volumeControl.GetVolume();
		newVol = volumeSetting;
		dialogs = (QuestAlert)FindObjectOfType(typeof(QuestAlert));
		weatherHelper = (WeatherHelper)FindObjectOfType(typeof(WeatherHelper));
		// Integer division centers the window; on a 1280 by 720 screen with the 500 by 300
		// defaults, the corner lands at (390, 210).
		windowRect = new Rect((Screen.width - windowWidth) / 2, (Screen.height - windowHeight) / 2, windowWidth, windowHeight);
		// Booleans are stored as the strings "True" and "False", matching what Done writes by
		// joining a bool to an empty string; any other stored text counts as false.
		string value = PlayerPrefs.GetString("Show FPS", "False");
		if (value == "True")
		{
			fpsCounter.enabled = true;
		}
		else
		{
			fpsCounter.enabled = false;
		}
		value = PlayerPrefs.GetString("Show Tutorials", "True");
		if (value == "True")
		{
			dialogs.ShowTutorials(true);
		}
		else
		{
			dialogs.ShowTutorials(false);
		}
		value = PlayerPrefs.GetString("Enable Shadows", "False");
		if (value == "True")
		{
			shadowsEnabled = true;
		}
		else
		{
			shadowsEnabled = false;
		}
		value = PlayerPrefs.GetString("Enable Fancy Water", "False");
		if (value == "True")
		{
			waterEnabled = true;
		}
		else
		{
			waterEnabled = false;
		}
		value = PlayerPrefs.GetString("Enable Weather Effects", "True");
		if (value == "True")
		{
			weatherHelper.weatherEnabled = true;
		}
		else
		{
			weatherHelper.weatherEnabled = false;
		}
		// On a card flagged as slow, shadows and fancy water are forced off after the saved
		// preferences are read, so those preferences are overridden but not rewritten.
		if (DetermineSlowGraphicsCards.isSlow())
		{
			shadowsEnabled = false;
			waterEnabled = false;
			LevelData.SetGrayscaleCapable(false);
		}
		else
		{
			LevelData.SetGrayscaleCapable(true);
		}
		enabled = false;
	}
	public virtual void SetWolf(GameObject theWolf)
	{
		// Must run before the window is drawn, since WindowFunction reads playerControl for the
		// steering slider's range and reset value.
		playerControl = (PlayerControlState)theWolf.GetComponent(typeof(PlayerControlState));
		// With no saved value, the player's default rotation scale is used; the loaded value
		// reaches the player only when Done is pressed.
		steerScale = PlayerPrefs.GetFloat("Steering Scale", playerControl.GetDefaultRotationScale());
		// This also locates the LandscapeQualityManager, which the GUI.changed handling later uses
		// without looking it up again.
		SettingsByQualityLevel();
	}
	public virtual void OnGUI()
	{
		GUI.skin = guiSkin;
		// Window id 6 must match the check at the top of WindowFunction.
		windowRect = GUI.Window(6, windowRect, new GUI.WindowFunction(this.WindowFunction), "Game Settings");
		GUI.FocusWindow(6);
		GUI.BringWindowToFront(6);
		// Set on every call so the OptionsMenu sees a child window open; Done clears it.
		mainMenu.childOpen = true;
	}
	public virtual void WindowFunction(int windowID)
	{
		if (windowID != 6)
		{
			return;
		}
		GUILayout.Space(30);
		// The toolbar index maps straight onto QualityLevel because qualityStrings lists the six
		// levels in enum order; a click only takes effect in the GUI.changed block below.
		userQualitySetting = (QualityLevel)GUILayout.Toolbar((int)QualitySettings.currentLevel, qualityStrings);
		// This window has no grass slider, so the terrain's grass draw distance is kept as it is.
		detailDist = theTerrain.detailObjectDistance;
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Shadows are set to false on every draw of this window, so the value Done saves and the
		// value passed to lqm.EnableShadows are false whenever this window has been shown.
		shadowsEnabled = false;
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		weatherHelper.weatherEnabled = GUILayout.Toggle(weatherHelper.weatherEnabled, "Weather Effects", new GUILayoutOption[]
			{
				GUILayout.Height(mainMenu.buttonHeight)
			});
		// Turning weather effects off while weather is active also stops the current weather at
		// once.
		if (!weatherHelper.weatherEnabled && weatherHelper.isWeather)
		{
			weatherHelper.SetWeather(false);
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Label("Music Volume:");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Off");
		// The slider reads volumeSetting rather than newVol, so its position follows the applied
		// volume.
		newVol = GUILayout.HorizontalSlider(volumeSetting, 0, 1.0f, new GUILayoutOption[]{GUILayout.Width(300)});
		GUILayout.Label("Full");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace);
		GUILayout.Label("Wolf Steering Speed Sensitivity (Mouse & Keys):");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Slow");
		// The range comes from the player's minimum and maximum rotation scale; Reset changes only
		// steerScale, and the player keeps its old value until Done.
		steerScale = GUILayout.HorizontalSlider(steerScale, playerControl.GetMinRotationScale(), playerControl.GetMaxRotationScale(), new GUILayoutOption[]{GUILayout.Width(300)});
		GUILayout.Label("Fast");
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Reset", new GUILayoutOption[]{GUILayout.Width(60)}))
		{
			steerScale = playerControl.GetDefaultRotationScale();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		fpsCounter.enabled = GUILayout.Toggle(fpsCounter.enabled, "Show Framerate", new GUILayoutOption[]{GUILayout.Height(mainMenu.buttonHeight)});
		GUILayout.Space(40);
		dialogs.showTutorials = GUILayout.Toggle(dialogs.showTutorials, "Show Tutorials", new GUILayoutOption[]{GUILayout.Height(mainMenu.buttonHeight)});
		GUILayout.Space(40);
		newhideHUD = GUILayout.Toggle(hideHUD, "Hide HUD", new GUILayoutOption[]{GUILayout.Height(mainMenu.buttonHeight)});
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		// The chat sound toggle appears only when networking is on.
		if (GlobalState.DoNetworking)
		{
			GUILayout.Space(buttonVSpace);
			GUILayout.BeginHorizontal();
			ChatPhrasesModel.EnableSound = GUILayout.Toggle(ChatPhrasesModel.EnableSound, "Chat sound", new GUILayoutOption[]{GUILayout.Height(mainMenu.buttonHeight)});
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Return acts like Done, but only on key release; Event.current.Use consumes the event so
		// no other GUI code reacts to it.
		if (GUILayout.Button("Done", new GUILayoutOption[]{GUILayout.Width(60)}) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyUp))
		{
			Event.current.Use();
			playerControl.SetRotationScale(steerScale);
			PlayerPrefs.SetFloat("Steering Scale", steerScale);
			PlayerPrefs.SetFloat("Music Volume", volumeSetting);
			PlayerPrefs.SetString("Show FPS", string.Empty + fpsCounter.enabled);
			PlayerPrefs.SetString("Enable Shadows", string.Empty + shadowsEnabled);
			PlayerPrefs.SetString("Enable Fancy Water", string.Empty + waterEnabled);
			PlayerPrefs.SetString("Enable Weather Effects", string.Empty + weatherHelper.weatherEnabled);
			// Tutorial state is read back through TutorialsOn and reapplied with ShowTutorials,
			// because the toggle above writes the showTutorials field directly.
			PlayerPrefs.SetString("Show Tutorials", string.Empty + dialogs.TutorialsOn());
			dialogs.ShowTutorials(dialogs.TutorialsOn());
			// Disabling this component stops OnGUI, and control passes back to mainMenu.
			enabled = false;
			mainMenu.childOpen = false;
			mainMenu.enabled = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5);
		if (GUI.changed)
		{
			if (newhideHUD != hideHUD)
			{
				// Only switching Hide HUD off sets mainMenu.hudWasOn; switching it on just updates
				// hideHUD.
				if (!newhideHUD)
				{
					mainMenu.hudWasOn = true;
				}
				hideHUD = newhideHUD;
			}
			if (newVol != volumeSetting)
			{
				volumeControl.SetVolume(newVol);
				volumeSetting = newVol;
			}
			if (detailDist != theTerrain.detailObjectDistance)
			{
				theTerrain.detailObjectDistance = detailDist;
			}
			// The new level is written to QualitySettings first, because SettingsByQualityLevel
			// reads the index back from there.
			if (userQualitySetting != QualitySettings.currentLevel)
			{
				QualitySettings.currentLevel = userQualitySetting;
				SettingsByQualityLevel();
			}
			// Water and shadows are reapplied on every change, using the level the landscape
			// manager reports; this relies on lqm having been found earlier through SetWolf.
			SetWaterByIndex(GetIndexByQualityLevel());
			lqm.EnableShadows(shadowsEnabled);
		}
	}
	public virtual void SettingsByQualityLevel()
	{
		// The QualityLevel value is the table index, so Good gives 3 and Fantastic gives 5.
		SetLandscapeQualityByIndex(UnityBuiltins.parseInt((int)QualitySettings.currentLevel));
	}
	public virtual int GetIndexByQualityLevel()
	{
		CheckForLQM();
		// Reads the level from the landscape manager rather than QualitySettings, so the result is
		// the level last applied there.
		return UnityBuiltins.parseInt((int)lqm.currentQualityLevel);
	}
	public virtual void SetLandscapeQualityByIndex(int index)
	{
		CheckForLQM();
		lqm.SetQualityByIndex(index);
		SetWaterByIndex(index);
	}
	public virtual void CheckForLQM()
	{
		if (lqm == null)
		{
			lqm = (LandscapeQualityManager)FindObjectOfType(typeof(LandscapeQualityManager));
		}
	}
	public virtual void SetWaterByIndex(int index)
	{
		int waterMode = default(int);
		// With fancy water off, mode 0 is chosen at every level; otherwise index 5, Fantastic,
		// picks mode 2 from waterModes.
		if (waterEnabled)
		{
			waterMode = waterModes[index];
		}
		else
		{
			waterMode = 0;
		}
	}
	public virtual void Main()
	{
	}
}
}
