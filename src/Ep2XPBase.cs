using System.Collections;
using UnityEngine;

/// <summary>
/// Awards experience points and keeps the "+points" popups to draw.
/// </summary>
[System.Serializable]
public class Ep2XPBase : MonoBehaviour
{
	public static int FeedPupPoints;
	public static ArrayList displayList = new ArrayList();	// of PointsDisplay

	public static void DisplayPoints(Vector3 worldPos, int points)
	{
		throw new System.NotImplementedException();
	}
}
