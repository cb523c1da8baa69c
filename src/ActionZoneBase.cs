using UnityEngine;

/// <summary>
/// A zone on a creature, carcass or pup that the player can target and act on.
/// </summary>
[System.Serializable]
public class ActionZoneBase : MonoBehaviour
{
	public string zoneName;
	public bool canTakeDamage;
	public bool Active = true;
	// What the player can do here: "Bite", "Pick up" or "Eat".
	public string[] actions;
	public Texture icon;
	// How far above the zone the target arrow points.
	public float hotpointHeight = 1;

	public bool actionIsAvailable(string action)
	{
		if (!Active)
			return false;
		for (int i = 0; i < actions.Length; i++)
			if (actions[i] == action)
				return true;
		return false;
	}

	public Texture getIcon()
	{
		return icon;
	}

	// A carcass shows the food left, a creature its health.
	public float getLifebarValue()
	{
		CarcassBase carcass = (CarcassBase)GetComponent(typeof(CarcassBase));
		if (carcass)
			return carcass.foodPoints / carcass.maxFoodPoints;
		for (Transform t = transform; t != null; t = t.parent)
		{
			PhysiologyBase phys = (PhysiologyBase)t.GetComponent(typeof(PhysiologyBase));
			if (phys)
				return phys.getHealthFraction();
		}
		return 0;
	}

	public Vector3 getUIHotpoint()
	{
		return transform.position + Vector3.up * hotpointHeight;
	}
}
