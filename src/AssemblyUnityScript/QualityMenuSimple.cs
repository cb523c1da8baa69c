/*
 * Provides a settings window, toggled by Escape, that picks one of six quality presets, adjusts
 * draw and grass distances directly, and allows shadows on the higher presets. Start finds the
 * WaterManager and Terrain, loads the saved shadow flag and applies the current QualitySettings
 * level through SettingsByQualityLevel. That method copies the matching column of the per-level
 * tables onto the main camera, the terrain and the water manager. SetShadows is the one place that
 * switches sun-light and terrain shadows, and it refuses shadows on cards flagged as slow. Only
 * the shadow flag is saved to PlayerPrefs.
 */
using System;
using UnityEngine;
namespace AssemblyUnityScript
{
[System.Serializable]
public class QualityMenuSimple : MonoBehaviour
{
	public GUISkin guiSkin;
	/// <summary>
	/// Each table holds six entries indexed 0 to 5 in QualityLevel order, and entry 5 also sets the
	/// upper end of the draw and grass sliders.
	/// </summary>
	public float[] drawDistances;
	public float[] treeDrawDistances;
	public float[] treeFadeLengths;
	public float[] treeBillboardDistances;
	public float[] detailDrawDistances;
	public float[] splatDrawDistances;
	public int[] maxTreeCounts;
	public float[] pixelErrors;
	public int windowWidth;
	public int windowHeight;
	/// <summary>
	/// Start replaces this with a screen-centered rectangle; GUI.Window then stores the dragged
	/// position back each frame.
	/// </summary>
	private Rect windowRect;
	public int buttonHeight;
	public int buttonVSpace;
	public Texture2D lightMap;
	public Texture2D lightMapTreeShadows;
	private Terrain theTerrain;
	private WaterManager waterMgr;
	public bool[] waterAnimations;
	public bool[] waterAlwayRenders;
	/// <summary>
	/// Passed as the last argument to WaterManager.SetWaterMode, and true only for the two lowest
	/// levels.
	/// </summary>
	public bool[] waterIsFlat;
	public int[] waterModes;
	public MouseLook looker;
	public bool doGUIStuff;
	private float drawDist;
	private float detailDist;
	private string[] qualityStrings;
	private QualityLevel userQualitySetting;
	public bool shadowsEnabled;
	/// <summary>
	/// Must carry a Light component, which SetShadows fetches on every call.
	/// </summary>
	public GameObject sunLight;
	public QualityMenuSimple()
	{
		drawDistances = new float[]{500f, 800f, 1000f, 1500f, 2000f, 3000f};
		treeDrawDistances = new float[]{250f, 500f, 1000f, 1500f, 2000f, 2000f};
		treeFadeLengths = new float[]{0f, 2f, 5f, 10f, 15f, 20f};
		treeBillboardDistances = new float[]{0f, 20f, 35f, 50f, 75f, 100f};
		detailDrawDistances = new float[]{0f, 10f, 25f, 50f, 75f, 100f};
		splatDrawDistances = new float[]{2f, 10f, 20f, 50f, 150f, 300f};
		maxTreeCounts = new int[]{10, 25, 50, 75, 100, 200};
		pixelErrors = new float[]{80f, 60f, 40f, 20f, 10f, 5f};
		windowWidth = 500;
		windowHeight = 300;
		windowRect = new Rect(20, 20, 500, 300);
		buttonHeight = 26;
		buttonVSpace = 7;
		waterAnimations = new bool[]{false, false, false, false, true, true};
		waterAlwayRenders = new bool[]{false, false, false, true, true, true};
		waterIsFlat = new bool[]{true, true, false, false, false, false};
		waterModes = new int[]{0, 0, 0, 0, 1, 2};
		qualityStrings = new string[]{"Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic"};
		userQualitySetting = QualitySettings.currentLevel;
	}
	public virtual void Start()
	{
		// WaterManager and Terrain must be found before SettingsByQualityLevel runs, because every
		// branch of it writes to both.
		waterMgr = (WaterManager)FindObjectOfType(typeof(WaterManager));
		theTerrain = (Terrain)FindObjectOfType(typeof(Terrain));
		windowRect = new Rect((Screen.width - windowWidth) / 2, (Screen.height - windowHeight) / 2, windowWidth, windowHeight);
		// Only the string "True" turns shadows on; anything else, including the default, leaves
		// them off.
		string value = PlayerPrefs.GetString("Enable Shadows", "False");
		if (value == "True")
		{
			shadowsEnabled = true;
		}
		else
		{
			shadowsEnabled = false;
		}
		GameObject mainCamera = GameObject.Find("Main Camera");
		// Applying the level already calls SetShadows, using the saved flag for Good and above;
		// the slow-card check after it clears the flag, and shadows are applied again.
		SettingsByQualityLevel();
		if (DetermineSlowGraphicsCards.isSlow())
		{
			shadowsEnabled = false;
		}
		SetShadows(shadowsEnabled);
	}
	public virtual void Update()
	{
		if (Input.GetKeyUp("escape"))
		{
			// Escape toggles the window on release, so one press opens it and the next closes it.
			doGUIStuff = !doGUIStuff;
		}
	}
	public virtual void OnGUI()
	{
		if (doGUIStuff)
		{
			// Window id 6 must match the check at the top of WindowFunction.
			windowRect = GUI.Window(6, windowRect, new GUI.WindowFunction(this.WindowFunction), "Game Settings");
			GUI.FocusWindow(6);
			GUI.BringWindowToFront(6);
		}
	}
	public virtual void WindowFunction(int windowID)
	{
		if (windowID != 6)
		{
			return;
		}
		GUILayout.Space(30);
		// The toolbar index maps straight onto QualityLevel because qualityStrings lists the
		// levels in enum order.
		userQualitySetting = (QualityLevel)GUILayout.Toolbar((int)QualitySettings.currentLevel, qualityStrings);
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		GUILayout.Label("Terrain & Tree Draw Distance: " + Mathf.Round(Camera.main.farClipPlane) + "m");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Near");
		// The slider starts at the current far clip plane and runs from 100 to drawDistances[5],
		// which is 3000 by default; moving it sets both the camera's far clip and the terrain's
		// tree distance to that one value, replacing the preset's separate tree distance.
		drawDist = GUILayout.HorizontalSlider(Camera.main.farClipPlane, 100, drawDistances[5], new GUILayoutOption[]{GUILayout.Width(225)});
		GUILayout.Label("Far");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace);
		GUILayout.Label("Grass Draw Distance: " + Mathf.Round(theTerrain.detailObjectDistance) + "m");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Near");
		// The grass range runs from 0 to detailDrawDistances[5], which is 100 with the default
		// tables.
		detailDist = GUILayout.HorizontalSlider(theTerrain.detailObjectDistance, 0, detailDrawDistances[5], new GUILayoutOption[]{GUILayout.Width(225)});
		GUILayout.Label("Far");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		// The shadow toggle appears only on a card not flagged as slow at Good, Beautiful or
		// Fantastic; in every other case the flag is cleared each time the window draws.
		if (!DetermineSlowGraphicsCards.isSlow() && (QualitySettings.currentLevel == QualityLevel.Good || QualitySettings.currentLevel == QualityLevel.Beautiful || QualitySettings.currentLevel == QualityLevel.Fantastic))
		{
			shadowsEnabled = GUILayout.Toggle(shadowsEnabled, "Enable Shadows");
		}
		else
		{
			shadowsEnabled = false;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(buttonVSpace);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Done or a released Return saves only the shadow flag and hides the window; distance and
		// level changes are not saved.
		if (GUILayout.Button("Done", new GUILayoutOption[]{GUILayout.Width(60)}) || (Event.current.keyCode == KeyCode.Return && Event.current.type == EventType.KeyUp))
		{
			PlayerPrefs.SetString("Enable Shadows", string.Empty + shadowsEnabled);
			doGUIStuff = false;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5);
		// On any widget change, shadows are applied first, then distances, then the level, so a
		// level change in the same event overwrites the slider distances with that preset's
		// values.
		if (GUI.changed)
		{
			SetShadows(shadowsEnabled);
			if (drawDist != Camera.main.farClipPlane)
			{
				Camera.main.farClipPlane = drawDist;
				theTerrain.treeDistance = drawDist;
			}
			if (detailDist != theTerrain.detailObjectDistance)
			{
				theTerrain.detailObjectDistance = detailDist;
			}
			if (userQualitySetting != QualitySettings.currentLevel)
			{
				QualitySettings.currentLevel = userQualitySetting;
				SettingsByQualityLevel();
			}
		}
	}
	public virtual void SettingsByQualityLevel()
	{
		// Each branch copies one column of the tables; for Beautiful, index 4, the far clip and
		// tree distance become 2000, billboards start at 75, cross-fade is 15, grass 75, basemap
		// 150, pixel error 10, full-detail trees 100, and water uses mode 1 with animation,
		// always-render and non-flat water.
		QualityLevel level = QualitySettings.currentLevel;
		if (level == QualityLevel.Fastest)
		{
			Camera.main.farClipPlane = drawDistances[0];
			theTerrain.treeDistance = treeDrawDistances[0];
			theTerrain.treeBillboardDistance = treeBillboardDistances[0];
			theTerrain.treeCrossFadeLength = treeFadeLengths[0];
			theTerrain.detailObjectDistance = detailDrawDistances[0];
			theTerrain.basemapDistance = splatDrawDistances[0];
			// The two lowest presets cap the heightmap at LOD 1, and the rest use LOD 0.
			theTerrain.heightmapMaximumLOD = 1;
			theTerrain.heightmapPixelError = pixelErrors[0];
			theTerrain.treeMaximumFullLODCount = maxTreeCounts[0];
			// The three lowest presets turn shadows off regardless of shadowsEnabled, but leave
			// the field itself unchanged, so it comes back into effect at a higher preset.
			SetShadows(false);
			waterMgr.SetWaterMode(waterModes[0], waterAnimations[0], waterAlwayRenders[0], waterIsFlat[0]);
		}
		else if (level == QualityLevel.Fast)
		{
			Camera.main.farClipPlane = drawDistances[1];
			theTerrain.treeDistance = treeDrawDistances[1];
			theTerrain.treeBillboardDistance = treeBillboardDistances[1];
			theTerrain.treeCrossFadeLength = treeFadeLengths[1];
			theTerrain.detailObjectDistance = detailDrawDistances[1];
			theTerrain.basemapDistance = splatDrawDistances[1];
			theTerrain.heightmapMaximumLOD = 1;
			theTerrain.heightmapPixelError = pixelErrors[1];
			theTerrain.treeMaximumFullLODCount = maxTreeCounts[1];
			SetShadows(false);
			waterMgr.SetWaterMode(waterModes[1], waterAnimations[1], waterAlwayRenders[1], waterIsFlat[1]);
		}
		else if (level == QualityLevel.Simple)
		{
			Camera.main.farClipPlane = drawDistances[2];
			theTerrain.treeDistance = treeDrawDistances[2];
			theTerrain.treeBillboardDistance = treeBillboardDistances[2];
			theTerrain.treeCrossFadeLength = treeFadeLengths[2];
			theTerrain.detailObjectDistance = detailDrawDistances[2];
			theTerrain.basemapDistance = splatDrawDistances[2];
			theTerrain.heightmapMaximumLOD = 0;
			theTerrain.heightmapPixelError = pixelErrors[2];
			theTerrain.treeMaximumFullLODCount = maxTreeCounts[2];
			waterMgr.SetWaterMode(waterModes[2], waterAnimations[2], waterAlwayRenders[2], waterIsFlat[2]);
			SetShadows(false);
		}
		else if (level == QualityLevel.Good)
		{
			Camera.main.farClipPlane = drawDistances[3];
			theTerrain.treeDistance = treeDrawDistances[3];
			theTerrain.treeBillboardDistance = treeBillboardDistances[3];
			theTerrain.treeCrossFadeLength = treeFadeLengths[3];
			theTerrain.detailObjectDistance = detailDrawDistances[3];
			theTerrain.basemapDistance = splatDrawDistances[3];
			theTerrain.heightmapPixelError = pixelErrors[3];
			theTerrain.treeMaximumFullLODCount = maxTreeCounts[3];
			theTerrain.heightmapMaximumLOD = 0;
			waterMgr.SetWaterMode(waterModes[3], waterAnimations[3], waterAlwayRenders[3], waterIsFlat[3]);
			// From Good upward the stored shadowsEnabled decides, still subject to the slow-card
			// check inside SetShadows.
			SetShadows(shadowsEnabled);
		}
		else if (level == QualityLevel.Beautiful)
		{
			Camera.main.farClipPlane = drawDistances[4];
			theTerrain.treeDistance = treeDrawDistances[4];
			theTerrain.treeBillboardDistance = treeBillboardDistances[4];
			theTerrain.treeCrossFadeLength = treeFadeLengths[4];
			theTerrain.detailObjectDistance = detailDrawDistances[4];
			theTerrain.basemapDistance = splatDrawDistances[4];
			theTerrain.heightmapPixelError = pixelErrors[4];
			theTerrain.treeMaximumFullLODCount = maxTreeCounts[4];
			theTerrain.heightmapMaximumLOD = 0;
			waterMgr.SetWaterMode(waterModes[4], waterAnimations[4], waterAlwayRenders[4], waterIsFlat[4]);
			SetShadows(shadowsEnabled);
		}
		else if (level == QualityLevel.Fantastic)
		{
			Camera.main.farClipPlane = drawDistances[5];
			theTerrain.treeDistance = treeDrawDistances[5];
			theTerrain.treeBillboardDistance = treeBillboardDistances[5];
			theTerrain.treeCrossFadeLength = treeFadeLengths[5];
			theTerrain.detailObjectDistance = detailDrawDistances[5];
			theTerrain.basemapDistance = splatDrawDistances[5];
			theTerrain.heightmapPixelError = pixelErrors[5];
			theTerrain.treeMaximumFullLODCount = maxTreeCounts[5];
			theTerrain.heightmapMaximumLOD = 0;
			waterMgr.SetWaterMode(waterModes[5], waterAnimations[5], waterAlwayRenders[5], waterIsFlat[5]);
			SetShadows(shadowsEnabled);
		}
	}
	public virtual void SetShadows(bool flag)
	{
		Light light = (Light)sunLight.GetComponent(typeof(Light));
		// Shadows need both the request and a card not flagged as slow; the on state uses soft
		// shadows, forced per-pixel lighting and terrain shadow casting, and the off state uses no
		// shadows and per-vertex lighting.
		if (flag && !DetermineSlowGraphicsCards.isSlow())
		{
			theTerrain.castShadows = true;
			light.shadows = LightShadows.Soft;
			light.renderMode = LightRenderMode.ForcePixel;
		}
		else
		{
			theTerrain.castShadows = false;
			light.shadows = LightShadows.None;
			light.renderMode = LightRenderMode.ForceVertex;
		}
	}
	public virtual void Main()
	{
	}
}
}
