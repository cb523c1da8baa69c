/*
 * Shows a bottom-left toolbar of six quality levels with shadow and fancy-water toggles, and
 * passes each choice to the scene's LandscapeQualityManager; the Options button hides or shows it.
 * Awake disables the component, so Start, Update and OnGUI run only once it is enabled.
 */
using UnityEngine;

[System.Serializable]
public class LandscapeQualityDemo : MonoBehaviour
{
	public GUISkin guiSkin;
	
	private Rect textRect;
	private int qualityChoice = 0;
	private string[] qualities = {"Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic"};
	public bool showUI = true;
	
	public bool shadowsOn = false;
	public bool waterOn = false;
	
	private LandscapeQualityManager qualityMgr;
	private MouseLook mouse;
	
	// Use this for initialization
	public void Awake()
	{
		enabled = false;
	}
	public void Start()
	{
		// The box is 50 high and placed at Screen.height - 60, which leaves a 10-pixel margin
		// below it; on a 768-high screen it spans y 708 to 758.
		textRect = new Rect(10, Screen.height - 60, 430, 50);
		
		qualityMgr = FindObjectOfType(typeof(LandscapeQualityManager)) as LandscapeQualityManager;
		
		// set GUI to match existing settings
		qualityChoice = (int)qualityMgr.currentQualityLevel;
		
		// then reset
		qualityMgr.SetQualityByIndex(qualityChoice);
		qualityMgr.EnableShadows(shadowsOn);
	}
	
	// Update is called once per frame
	public void Update()
	{
		if(Input.GetButtonDown("Options"))
			showUI = !showUI;
	}
	
	public void OnGUI()
	{
		if(!showUI)
			return;
		
		GUI.skin = guiSkin;
		
		GUILayout.BeginArea(textRect);
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal();
		qualityChoice = GUILayout.Toolbar(qualityChoice, qualities);
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		if(qualityMgr.canHaveShadows)
			shadowsOn = GUILayout.Toggle(shadowsOn, "Enable Shadows");
		if(qualityMgr.canHaveFancyWater)
			waterOn = GUILayout.Toggle(waterOn, "Enable Fancy Water");
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		// A change to any control re-applies all three settings together, not just the one that
		// changed.
		if(GUI.changed)
		{
			qualityMgr.SetQualityByIndex(qualityChoice);
			qualityMgr.EnableShadows(shadowsOn);
			qualityMgr.EnableFancyWater(waterOn);
		}
	}
}
