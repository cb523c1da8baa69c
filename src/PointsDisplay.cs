using UnityEngine;

/// <summary>
/// One "+points" popup: where it was earned, where it is drawn, how many points and until when it shows.
/// </summary>
[System.Serializable]
public struct PointsDisplay
{
	public Vector3 pointsOrigin;
	public Rect displayRect;
	public int pointsValue;
	public float endTime;
}
