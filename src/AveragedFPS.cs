/*
 * Shows a smoothed frame-rate readout. Update adds each frame's rate to a running sum and counts
 * frames, and every updateInterval seconds turns the average into text and starts over. OnGUI
 * draws that text in a rectangle near the bottom-right corner. Start must run before OnGUI,
 * because it sets both the countdown and that rectangle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AveragedFPS : MonoBehaviour
{
  public float updateInterval;

  public bool includeFixedDeltaTime;

  public int cornerOffset;

  public GUISkin guiSkin;

  private float accum;

  private int frames;

  private float timeleft;

  private string displayFPS;

  private Rect textRect;


  public AveragedFPS()
  {
    this.updateInterval = 0.5f;
    this.cornerOffset = 30;
  }

  public virtual void Start()
  {
    this.timeleft = this.updateInterval;
    // The rectangle is computed once here, so changing the screen size later does not move it.
    this.textRect = new Rect(Screen.width - this.cornerOffset - 50, Screen.height - this.cornerOffset - 30, 100, 30);
  }

  public virtual void Update()
  {
    this.timeleft -= Time.deltaTime;
    // Each frame adds timeScale divided by deltaTime, so the result is the mean of per-frame
    // rates. For example, a frame with timeScale 1 and deltaTime 0.02 adds 50.
    this.accum += Time.timeScale / Time.deltaTime;
    this.frames = checked (this.frames + 1);
    if (this.timeleft <= 0)
    {
      // Frames is at least 1 here. For example, an accum of 250 over 5 frames gives "50.0".
      this.displayFPS = RuntimeServices.op_Addition(string.Empty, (this.accum / this.frames).ToString("f1"));
      if (this.includeFixedDeltaTime)
      {
        this.displayFPS = RuntimeServices.op_Addition(this.displayFPS, RuntimeServices.op_Addition(" | ", Time.fixedDeltaTime.ToString(".000")));
      }
      // The countdown is reset to the full interval rather than adding to it, so any overshoot
      // past zero is dropped.
      this.timeleft = this.updateInterval;
      this.accum = 0;
      this.frames = 0;
    }
  }

  public virtual void OnGUI()
  {
    GUI.skin = this.guiSkin;
    // Drawing is skipped only when the text is exactly "NaN". That string comes from a 0/0 average
    // with the fixed-delta suffix turned off.
    if (this.displayFPS != "NaN")
    {
      GUILayout.BeginArea(this.textRect);
      GUILayout.BeginVertical(new GUILayoutOption[0]);
      GUILayout.BeginHorizontal(new GUILayoutOption[0]);
      GUILayout.Label(this.displayFPS, (GUIStyle)"player_name", new GUILayoutOption[0]);
      GUILayout.FlexibleSpace();
      GUILayout.EndHorizontal();
      GUILayout.FlexibleSpace();
      GUILayout.EndVertical();
      GUILayout.EndArea();
    }
  }

  public virtual void Main()
  {
    return;
  }

}
