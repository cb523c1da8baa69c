using System.Collections;
using UnityEngine;

/// <summary>
/// The multiplayer pack rally on the "RallyManager" object. A howl calls the pack to the howling
/// wolf; wolves near it that howl or bow before the rally ends join it.
/// </summary>
[System.Serializable]
public class Rally : MonoBehaviour
{
	public float rallyTime = 30;
	public float rallyRadius = 50;

	private float rallyEnd = -1;
	private Vector3 rallyPoint;
	private ArrayList members = new ArrayList();

	private static string WolfName(GameObject wolf)
	{
		return ((PlayerNameDisplay)wolf.GetComponent(typeof(PlayerNameDisplay))).GetDisplayName();
	}

	public void StartRally(GameObject wolf)
	{
		if (Time.time < rallyEnd) return;
		rallyEnd = Time.time + rallyTime;
		rallyPoint = wolf.transform.position;
		members.Clear();
		((NetworkController)NetworkController.main).PrintLine(WolfName(wolf) + " calls the pack to rally");
	}

	public void RegisterAffiliativeBehavior(GameObject wolf)
	{
		if (Time.time >= rallyEnd || members.Contains(wolf) || (wolf.transform.position - rallyPoint).magnitude > rallyRadius) return;
		members.Add(wolf);
		((NetworkController)NetworkController.main).PrintLine(WolfName(wolf) + " joins the rally (" + members.Count + " in the pack)");
	}
}
