/*
 * Keeps ScentManager in step with whether the "Scent Camera" is enabled. Update pushes the new
 * state when it changes. A coroutine started in Awake also reapplies the last seen state every 0.5
 * seconds, not only when it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScentController : MonoBehaviour
{
  private float scentCheckInterval;

  private bool wasActive;

  private GameObject camObject;


  public ScentController()
  {
    this.scentCheckInterval = 0.5f;
  }

  public virtual void Awake()
  {
    this.camObject = GameObject.Find("Scent Camera");
    this.StartCoroutine("CheckScents");
  }

  public virtual void Update()
  {
    if (this.camObject.camera.enabled != this.wasActive)
    {
      // wasActive is updated after the push, so each change is sent once from here.
      ScentManager.SetScentsActive(this.camObject.camera.enabled);
      this.wasActive = this.camObject.camera.enabled;
    }
  }

  public virtual IEnumerator CheckScents()
  {
    while (true)
    {
      ScentManager.SetScentsActive(this.wasActive);
      yield return new WaitForSeconds(this.scentCheckInterval);
    }
  }

  public virtual void Main()
  {
    return;
  }

}
