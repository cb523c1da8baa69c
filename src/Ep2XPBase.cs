/*
 * Adds awarded points to the wolf's experience and refreshes the experience meter, then queues a
 * popup record that Update removes once its end time passes. Popups take their duration from the
 * live instance, which Awake registers.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Awards experience points and keeps the "+points" popups to draw, each for displayTime seconds.
/// </summary>
[System.Serializable]
public class Ep2XPBase : MonoBehaviour
{
	public static int FeedPupPoints;
	public static ArrayList displayList = new ArrayList();	// of PointsDisplay

	public float displayTime;

	private static Ep2XPBase main;

	public virtual void Awake()
	{
		main = this;
		displayList.Clear();
	}

	public virtual void Update()
	{
		// Walks backwards so that RemoveAt does not skip the entry after a removed one.
		for (int i = displayList.Count - 1; i >= 0; i--)
			if (((PointsDisplay)displayList[i]).endTime <= Time.time)
				displayList.RemoveAt(i);
	}

	public static void DisplayPoints(Vector3 worldPos, int points)
	{
		PhysiologyBase.Experience += points;
		((WolfMeters)FindObjectOfType(typeof(WolfMeters))).SetExp();
		// Without a live instance the points still count, but no popup is queued.
		if (!main)
			return;
		PointsDisplay pd = new PointsDisplay();
		pd.pointsOrigin = worldPos;
		pd.pointsValue = points;
		pd.endTime = Time.time + main.displayTime;
		displayList.Add(pd);
	}
}
