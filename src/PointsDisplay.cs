using UnityEngine;

/// <summary>
/// One "+points" popup: where it was earned, where it is drawn and how many points.
/// </summary>
[System.Serializable]
public struct PointsDisplay
{
	public Vector3 pointsOrigin;
	public Rect displayRect;
	public int pointsValue;
}
