/*
 * A stopwatch driven by Time.time. While running it reports the time elapsed since start. While
 * paused it reports the value frozen in paused_at. The constructor marks it paused, then calls
 * Reset, which sets the time to 0 and starts it. So a new Timer is already running from zero.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Timer
{
  private float start;

  private bool paused;

  private float paused_at;


  public Timer()
  {
    this.paused = true;
    this.Reset();
  }

  public virtual float ReadTime()
  {
    float result;
    if (this.paused)
    {
        result = this.paused_at;
    }
    else
    {
        result = Time.time - this.start;
    }
    return result;
  }

  public virtual void SetTime(float i_Time)
  {
    if (this.paused)
    {
      this.paused_at = i_Time;
    }
    else
    {
      // Back-dates start. For example, with Time.time at 50, SetTime(5) sets start to 45, and
      // ReadTime then returns 5.
      this.start = Time.time - i_Time;
    }
  }

  public virtual void Pause()
  {
    if (!this.paused)
    {
      this.paused_at = this.ReadTime();
      this.paused = true;
    }
  }

  public virtual void Start()
  {
    if (this.paused)
    {
      // The flag is cleared before SetTime so that the call shifts start instead of paused_at.
      this.paused = false;
      this.SetTime(this.paused_at);
    }
  }

  public virtual void Reset()
  {
    this.SetTime(0);
    this.Start();
  }

  public virtual void Main()
  {
    return;
  }

}
