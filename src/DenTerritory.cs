using UnityEngine;

/// <summary>
/// A den's territory: a circle around Center split into wedges, each marked to a quality of 0..1.
/// </summary>
[System.Serializable]
public class DenTerritory
{
	public Vector3 Center;
	public Vector3 LeftBorderVector;
	public float Radius;
	public float[] WedgeQualities;

	// The marking of the registered den's territory as a save holds it.
	public static float[] SaveData;

	public float TotalTerritoryQualityPercentage
	{
		get { throw new System.NotImplementedException(); }
	}

	public float DistanceRatioFromCenter(Vector3 position)
	{
		throw new System.NotImplementedException();
	}
}
