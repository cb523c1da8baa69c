/*
 * Turns one water area's renderer and Water component on when the local player enters, or any
 * collider when the manager self-starts, and off again on exit, following the mode, motion and
 * render flags held by WaterManager. While the flying camera is on, entry is only recorded in
 * isWaiting and savedCollider for WaterManager.Activate to replay later. Update copies
 * isRendererEnabled to the renderer every frame, so player entry hides it while a replacement is
 * in place.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

// Put this script on a trigger object to affect water area in a larger space
// before the main camera runs over the cube water object

[System.Serializable]
public class WaterAreaTrigger : MonoBehaviour
{
	public Renderer theRenderer;
	public Water water;
	public bool forceOn;
	
	public bool isActive;
	WaterManager waterMgr;
	WolfCamera wolfCam;
	public bool isWaiting;
	public Collider savedCollider;
	public bool isStill;
	public bool canBeUnderWater = true;
	public bool isRendererEnabled = true;

public virtual void Awake ()
{
	theRenderer = (Renderer)gameObject.GetComponent(typeof(Renderer));
	water = (Water)gameObject.GetComponent(typeof(Water));
}

public virtual void Start ()
{
	waterMgr = (WaterManager)FindObjectOfType(typeof(WaterManager));
	wolfCam = (WolfCamera)FindObjectOfType(typeof(WolfCamera));
}

public virtual IEnumerator Activate (Collider coll)
{
	if (audio)
	{
		// The audio range becomes the distance from this object to the entering collider at that
		// moment.
		audio.maxDistance = Vector3.Distance(gameObject.transform.position, coll.transform.position);
		audio.Play();
	}
		
	theRenderer.enabled = true;
	isActive = true;
	isWaiting = false;

	if ( waterMgr.forceFlat )
		yield break;

	water.m_WaterMode = (Water.WaterMode)waterMgr.currentMode;
	if (water.m_WaterMode == Water.WaterMode.Simple && !waterMgr.alwaysRender && !waterMgr.isMoving)
	{
		water.enabled = true;
		yield return new WaitForSeconds(0.05f);
		water.enabled = false;
	}
	// Left enabled only while the water animates.
	water.enabled = waterMgr.isMoving;
}

public virtual void OnTriggerEnter (Collider coll)
{
	if(waterMgr.selfStart || NetworkController.IsLocalPlayer(coll.transform))
	{
		if (coll.transform.tag == "Player" && ReplaceWaterController.Main )
		{
			isRendererEnabled = false;
			ReplaceWaterController.Main.ReplaceWith(transform, isStill, canBeUnderWater);
		}
		if (!WolfCamera.flyingCamera)
			StartCoroutine(Activate(coll));
		else
		{
			isWaiting = true;
			savedCollider = coll;
		}
	}
		
}

public virtual IEnumerator OnTriggerExit (Collider coll)
{
	if(waterMgr.selfStart || NetworkController.IsLocalPlayer(coll.transform))
	{
		if (audio)
		{
			audio.Stop();
			audio.volume = 1;
		}
			
		theRenderer.enabled = waterMgr.alwaysRender;
		isActive = false;

		// Leaving an always-rendered, non-simple area drops it back to simple mode with the same
		// brief enable.
		if ( !waterMgr.forceFlat && waterMgr.alwaysRender && water.m_WaterMode != Water.WaterMode.Simple )
		{
			water.m_WaterMode = Water.WaterMode.Simple;
			if (!waterMgr.isMoving)
				water.enabled = true;
			yield return new WaitForSeconds(0.05f);
			water.enabled = false;
		}

		if (coll.transform.tag == "Player")
		{
			isRendererEnabled = true;
			if (ReplaceWaterController.Main)
				ReplaceWaterController.Main.RemoveBy(transform);
		}
	}
}

public virtual void Update ()
{
	transform.renderer.enabled = isRendererEnabled;
}

public virtual void Main ()
{
}
}
