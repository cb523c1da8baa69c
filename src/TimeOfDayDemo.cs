/*
 * A demo panel for choosing time of day, rain and location. It turns itself off in Awake, so Start
 * and the panel wait until something turns it on. Start reads the current state from the
 * TimeOfDayManager and builds the toolbar labels from enum names. Any GUI change reapplies time
 * and weather, and loads a scene when the chosen location differs from the loaded level.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeOfDayDemo : MonoBehaviour
{
  public GUISkin guiSkin;

  private Rect textRect;

  private int timeChoice;

  private bool isRaining;

  private int locationChoice;

  private string[] daytimes;

  private string[] locations;

  private TimeOfDayManager TODMgr;

  public bool showUI;


  public TimeOfDayDemo()
  {
    this.daytimes = new string[]{string.Empty, string.Empty, string.Empty, string.Empty};
    this.locations = new string[]{string.Empty, string.Empty, string.Empty};
    this.showUI = true;
  }

  public virtual void Awake()
  {
    // Turning off in Awake also delays Start until the component is first turned on.
    this.enabled = false;
  }

  public virtual void Start()
  {
    UnityEngine.Debug.Log("**** placing TimeOfDayDemo UI");
    // The panel is 410 by 55 pixels, placed 10 pixels in from the right and bottom edges.
    this.textRect = new Rect(Screen.width - 420, Screen.height - 65, 410, 55);
    this.TODMgr = FindObjectOfType(typeof (TimeOfDayManager)) as TimeOfDayManager;
    UnityEngine.Debug.Log("**** using TODMgr: " + this.TODMgr);
    // If no TimeOfDayManager exists, the as cast gives null and this line throws.
    this.isRaining = this.TODMgr.precipitation;
    this.timeChoice = (int)TimeOfDayManager.currentDayTime;
    // The location toolbar index is treated as a build index and compared with loadedLevel in
    // OnGUI.
    this.locationChoice = Application.loadedLevel;
    int j = 0;
    // The loop fills exactly four labels, one for each slot made in the constructor.
    while (j < 4)
    {
      DayTime timeOfDay = this.TODMgr.GetDayTimeByIndex(j);
      this.daytimes[j] = System.Enum.GetName(typeof(DayTime), timeOfDay);
      j = checked(j + 1);
    }
    this.locations[0] = System.Enum.GetName(typeof(Location), Location.AmethystMtn);
    this.locations[1] = System.Enum.GetName(typeof(Location), Location.SloughCreek);
    this.locations[2] = System.Enum.GetName(typeof(Location), Location.SloughCreekSnow);
  }

  public virtual void Update()
  {
    // The "Options" input button shows and hides the panel.
    if (Input.GetButtonDown("Options")) 
    {
      this.showUI = !this.showUI;
    }
  }

  public virtual void OnGUI()
  {
    if (this.showUI)
    {
      GUI.skin = this.guiSkin;
      GUILayout.BeginArea(this.textRect);
      GUILayout.BeginVertical(new GUILayoutOption[0]);
      GUILayout.BeginHorizontal(new GUILayoutOption[0]);
      this.isRaining = GUILayout.Toggle(this.isRaining, "Weather", new GUILayoutOption[0]);
      this.timeChoice = GUILayout.Toolbar(this.timeChoice, this.daytimes, new GUILayoutOption[0]);
      GUILayout.EndHorizontal();
      GUILayout.BeginHorizontal(new GUILayoutOption[0]);
      this.locationChoice = GUILayout.Toolbar(this.locationChoice, this.locations, new GUILayoutOption[0]);
      GUILayout.EndHorizontal();
      GUILayout.EndVertical();
      GUILayout.EndArea();
      if (GUI.changed)
      {
        // Time and weather are reapplied on any change, even one that only touched the location
        // toolbar.
        this.TODMgr.SetTimeOfDayByIndex(this.timeChoice, this.isRaining);
        // A load happens only when the choice differs from the current build index. Choices 0, 1
        // and 2 map to the three scene names below.
        if (Application.loadedLevel != this.locationChoice)
        {
          if (this.locationChoice == 0)
          {
            Application.LoadLevel("AmethystMtn_terrain_work");
          }
          else
          {
            if (this.locationChoice == 1)
            {
              Application.LoadLevel("SloughCreek_terrain_work");
            }
            else
            {
              if (this.locationChoice == 2)
              {
                Application.LoadLevel("SloughCreekSnow_terrain_work");
              }
            }
          }
        }
      }
    }
    return;
  }

  public virtual void Main()
  {
    return;
  }

}
