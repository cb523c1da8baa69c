using UnityEngine;

/// <summary>
/// A mission that ends with the player approaching a place.
/// </summary>
[System.Serializable]
public abstract class PlayerApproachMission : Ep2Mission
{
	// The zone of the place approached; the ending's camera keeps its radius from the player.
	protected SphereCollider approachZone;

	public float GetBlipDistance()
	{
		return approachZone ? approachZone.radius : 0;
	}
}
