using UnityEngine;

/// <summary>
/// A zone on a creature, carcass or pup that the player can target and act on.
/// </summary>
[System.Serializable]
public class ActionZoneBase : MonoBehaviour
{
	public string zoneName;
	public bool canTakeDamage;
	public bool Active;

	public bool actionIsAvailable(string action)
	{
		throw new System.NotImplementedException();
	}

	public Texture getIcon()
	{
		throw new System.NotImplementedException();
	}

	public float getLifebarValue()
	{
		throw new System.NotImplementedException();
	}

	public Vector3 getUIHotpoint()
	{
		throw new System.NotImplementedException();
	}
}
