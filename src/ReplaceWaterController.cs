using UnityEngine;

/// <summary>
/// Puts a replacement water at the water area the player is in.
/// </summary>
[System.Serializable]
public class ReplaceWaterController : MonoBehaviour
{
	public static ReplaceWaterController Main;

	public void ReplaceWith(Transform waterArea, bool isStill, bool canBeUnderWater)
	{
		throw new System.NotImplementedException();
	}

	public void RemoveBy(Transform waterArea)
	{
		throw new System.NotImplementedException();
	}
}
