/*
 * Shows which scent the "Scent Camera" is looking at. Each frame it raycasts forward against the
 * scent layer, out to the camera's far clip distance. It stores the description of any
 * ScentInfoBase it hits. Text is kept for holdDuration after the ray stops hitting. After that it
 * clears, or says "No Scent" when it is raining. The component turns itself off in Start, so
 * Update and OnGUI run only after something turns it back on.
 */
using System;
using UnityEngine;

[Serializable]
public class RaycastForScents : MonoBehaviour
{
  public float holdDuration;

  public GUISkin guiSkin;

  private string scentText;

  public int windowWidth;

  public int windowHeight;

  public int screenMargin;

  private Rect windowRect;

  public bool doGUIStuff;

  private GameObject scentCam;

  private float maxDist;

  private float holdTimer;

  private WolfCamera wolfCamera;


  public RaycastForScents()
  {
    this.holdDuration = 1f;
    this.windowWidth = 100;
    this.windowHeight = 50;
    this.screenMargin = 30;
  }

  /// <summary>
  /// The camera is fetched from the player object passed in.
  /// </summary>
  public virtual void SetWolfCamera(GameObject player)
  {
    this.wolfCamera = (WolfCamera)player.GetComponent(typeof(WolfCamera));
  }

  public virtual void Start()
  {
    // The box sits in the top-right corner. With the defaults its x is the screen width minus 130
    // and its y is 30.
    this.windowRect = new Rect(Screen.width - this.windowWidth - this.screenMargin, this.screenMargin, this.windowWidth, this.windowHeight);
    this.scentCam = GameObject.Find("Scent Camera");
    // The ray's range follows the camera's far plane as it is when Start runs.
    this.maxDist = ((Camera)this.scentCam.GetComponent(typeof(Camera))).farClipPlane;
    this.enabled = false;
  }

  public virtual void Update()
  {
    ScentInfoBase scentInfoBase = null;
    RaycastHit hit = default(RaycastHit);
    Vector3 forward = this.scentCam.transform.TransformDirection(Vector3.forward);
    if (Physics.Raycast(this.scentCam.transform.position, forward, out hit, this.maxDist, Layers.CreateInclusiveMask(new int[]{Layers.scent})))
    {
      scentInfoBase = (ScentInfoBase)hit.collider.GetComponent(typeof(ScentInfoBase));
      // A scent-layer collider without a ScentInfoBase keeps the previous text but still refills
      // the hold timer.
      if (scentInfoBase != null)
      {
        this.scentText = scentInfoBase.GetDescriptionString();
      }
      this.holdTimer = this.holdDuration;
    }
    else
    {
      // The countdown runs only on frames where nothing is hit. With the default of 1 second, that
      // is about 60 frames at 60 fps.
      this.holdTimer -= Time.deltaTime;
      if (this.holdTimer <= 0)
      {
        if (WeatherManager.IsRaining)
        {
          this.scentText = "No Scent";
        }
        else
        {
          this.scentText = string.Empty;
        }
      }
    }
    return;
  }

  public virtual void OnGUI()
  {
    // The box is hidden while another window is open or the window manager is locked.
    if (WindowManager.isLocked || WindowManager.otherIsOpen)
    {
      return;
    }
    else
    {
      GUI.skin = this.guiSkin;
      GUI.Box(this.windowRect, this.scentText);
      return;
    }
  }

  public virtual void Main()
  {
    return;
  }

}
