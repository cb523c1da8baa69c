using UnityEngine;

/// <summary>
/// Makes the scent objects that the scent view finds, and shows or hides them.
/// </summary>
public class ScentManager
{
	private static bool scentsActive = false;

	public static ScentInfoBase GetScentObject(Vector3 position, string objectName, Transform trail, Transform parent,
		float length, float radius, string description, ParticleRenderer trailRenderer)
	{
		throw new System.NotImplementedException();
	}

	public static void SetScentsActive(bool active)
	{
		scentsActive = active;
	}
}
