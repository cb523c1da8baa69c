/*
 * Holds the global water settings and pushes them to every WaterAreaTrigger found in Start. Start
 * gives each a flat or simple material, then, only when selfStart is set, applies the full mode,
 * forcing flat water on slow graphics cards. SetWaterMode and its wrappers store new flags and
 * re-apply materials, Water settings and audio clips to every trigger: areas the player is in get
 * the current mode, the others drop to simple water. Activate replays entries deferred while the
 * flying camera was on.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

// WaterSound attached to Director.  Sets water settings and needs to find all the water objects to set them.

[System.Serializable]
public class WaterManager : MonoBehaviour
{
	public bool alwaysRender;

	public bool forceFlat;
	public bool isMoving;
	public bool isFast;
	/// <summary>
	/// Filled only in Start; SetWaterMode returns early while it is still null.
	/// </summary>
	WaterAreaTrigger[] triggers;
	
	/// <summary>
	/// Cast straight to Water.WaterMode; any value above 0 selects the fancy materials, and 0 uses
	/// the simple ones.
	/// </summary>
	public int currentMode;

	public Material fancyWater;
	public Material fancyWaterFast;
	public Material fancyWaterSimple;
	public Material fancyWaterSimpleFast;
	public Material flatWater;
	public Material flatWaterFast;
	public AudioClip fastWaterSound;
	public AudioClip slowWaterSound;

public bool selfStart;
public virtual void Awake ()
{
}

public virtual void Start ()
{
	triggers = (WaterAreaTrigger[] )FindObjectsOfType(typeof(WaterAreaTrigger));
	foreach (WaterAreaTrigger trigger in triggers)
	{
		if (forceFlat)
		{
			trigger.water.enabled = false;
			if (isFast)
				trigger.theRenderer.sharedMaterial = flatWaterFast;
			else
				trigger.theRenderer.sharedMaterial = flatWater;
		}
		else
		{
			if (isFast)
				trigger.theRenderer.sharedMaterial = fancyWaterSimpleFast;
			else
				trigger.theRenderer.sharedMaterial = fancyWaterSimple;
		}
	}
	if (selfStart)
	{
		if (DetermineSlowGraphicsCards.isSlow())
			forceFlat = true;
		// Runs after the loop, so triggers get the flat or simple materials first and then the
		// configured mode.
		SetWaterMode( currentMode, isMoving, alwaysRender, forceFlat );	
	}
}

public virtual void SetAnimation (bool moves)
{
	isMoving = moves;
}

public virtual void SetRender (bool render)
{
	alwaysRender = render;
}

public virtual void UpdateWater (int mode)
{
	SetWaterMode( mode, isMoving, alwaysRender, forceFlat);
}

public virtual void SetWaterMode (int mode, bool moving, bool render, bool isFlat) // Set all the water triggers in the levels to a given mode
{
	if (triggers == null)
		return;

	alwaysRender = render;
	currentMode = mode;
	isMoving = moving;
	forceFlat = isFlat;
	
	foreach (WaterAreaTrigger trigger in triggers)
	{
		if (!forceFlat)
		{
			if (currentMode > 0)
			{
				if (isFast)
					trigger.theRenderer.sharedMaterial = fancyWaterFast;
				else
					trigger.theRenderer.sharedMaterial = fancyWater;
			}
			else
			{
				if (isFast)
					trigger.theRenderer.sharedMaterial = fancyWaterSimpleFast;
				else
					trigger.theRenderer.sharedMaterial = fancyWaterSimple;
			}
		}
		else
		{
			trigger.water.enabled = false;
			if (isFast)
				trigger.theRenderer.sharedMaterial = flatWaterFast;
			else
				trigger.theRenderer.sharedMaterial = flatWater;
		}

		if (trigger.isActive == true)
		{
			// for whatever trigger the player is in, set it to the current mode
			if (!forceFlat)
			{
				trigger.water.m_WaterMode = (Water.WaterMode)currentMode;
				// Static mode-0 water is rendered briefly through RenderWater; otherwise the Water
				// component runs only while the water moves.
				if (!isMoving  && currentMode == 0)
					StartCoroutine(RenderWater(trigger));
				else
					trigger.water.enabled = isMoving;
			}
		}
		else
		{
			// otherwise set it to simple water -- when it becomes activated the water settings will be correct			
			trigger.theRenderer.enabled = alwaysRender; // false unless we enforce that we always see the water
			// Inactive areas get the brief simple render unless the water is flat.
			if (!forceFlat)
				StartCoroutine(RenderWater(trigger));
		}

		// A clip is swapped only when the matching sound is assigned; each trigger object needs an
		// AudioSource here.
		if (isFast && fastWaterSound)
			trigger.gameObject.audio.clip = fastWaterSound;
		else if (!isFast && slowWaterSound)
			trigger.gameObject.audio.clip = slowWaterSound;
	}
}

public virtual void SetSpeed (bool fast)
{
	isFast = fast;
	SetWaterMode(currentMode, isMoving, alwaysRender, forceFlat);
}

public virtual void Activate ()
{
	foreach (WaterAreaTrigger trigger in triggers)
	{
		if (trigger.isWaiting)
		{
			trigger.StartCoroutine(trigger.Activate(trigger.savedCollider));
		}
	}
}

public virtual IEnumerator RenderWater (WaterAreaTrigger theTrigger)
{
	// Switches to simple mode, enables the Water component for 0.05 s, then leaves it disabled.
	theTrigger.water.m_WaterMode = Water.WaterMode.Simple;
	theTrigger.water.enabled = true;
	yield return new WaitForSeconds(0.05f);
	theTrigger.water.enabled = false;
}

public virtual void Main ()
{
}
}
