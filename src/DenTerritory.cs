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
		get {
			float sum = 0;
			foreach (float quality in WedgeQualities) sum += quality;
			return WedgeQualities.Length == 0 ? 0 : sum / WedgeQualities.Length * 100;
		}
	}

	// On the ground: 0 at the centre, 1 on the border.
	public float DistanceRatioFromCenter(Vector3 position)
	{
		Vector3 d = position - Center;
		d.y = 0;
		return d.magnitude / Radius;
	}

	// The wedges go clockwise from the left border.
	public int WedgeAt(Vector3 position)
	{
		float angle = (Mathf.Atan2(position.x - Center.x, position.z - Center.z) - Mathf.Atan2(LeftBorderVector.x, LeftBorderVector.z)) * Mathf.Rad2Deg;
		angle = Mathf.Repeat(angle, 360);
		return Mathf.Min((int)(angle / (360f / WedgeQualities.Length)), WedgeQualities.Length - 1);
	}
}
