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

	public static float[] SaveData
	{
		get { throw new System.NotImplementedException(); }
		set { throw new System.NotImplementedException(); }
	}

	public float TotalTerritoryQualityPercentage
	{
		get { throw new System.NotImplementedException(); }
	}

	public float DistanceRatioFromCenter(Vector3 position)
	{
		throw new System.NotImplementedException();
	}
}
