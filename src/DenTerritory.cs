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

	// The marking of the registered den's territory, as a save holds it; a load sets it after the den.
	public static float[] SaveData
	{
		get { return PuppyManager.Den ? (float[])PuppyManager.Den.Territory.WedgeQualities.Clone() : null; }
		set {
			if (PuppyManager.Den && value != null)
				System.Array.Copy(value, PuppyManager.Den.Territory.WedgeQualities, Mathf.Min(value.Length, PuppyManager.Den.Territory.WedgeQualities.Length));
		}
	}

	// The wedges' mean quality in percent.
	public float TotalTerritoryQualityPercentage
	{
		get {
			float sum = 0;
			foreach (float q in WedgeQualities)
				sum += q;
			return WedgeQualities.Length == 0 ? 0 : sum * 100 / WedgeQualities.Length;
		}
	}

	// 0 at the center, 1 on the border, more outside.
	public float DistanceRatioFromCenter(Vector3 position)
	{
		Vector3 offset = position - Center;
		offset.y = 0;
		return offset.magnitude / Radius;
	}

	// The wedges go clockwise from the left border.
	public int WedgeAt(Vector3 position)
	{
		float angle = (Mathf.Atan2(position.x - Center.x, position.z - Center.z) - Mathf.Atan2(LeftBorderVector.x, LeftBorderVector.z)) * Mathf.Rad2Deg;
		angle = Mathf.Repeat(angle, 360);
		return Mathf.Min((int)(angle / (360f / WedgeQualities.Length)), WedgeQualities.Length - 1);
	}
}
