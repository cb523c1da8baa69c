/*
 * Reports the local player's collider entering or leaving this wooded area to the mission manager
 * as WolfEnteredWoods and WolfLeftWoods events.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WoodedAreaTrigger : MonoBehaviour
{

MissionFSM mission;	
	
public virtual void Start ()
{
	mission = (MissionFSM)GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
}

public virtual void OnTriggerEnter (Collider coll)
{
	if (NetworkController.IsLocalPlayer(coll.transform))
		mission.RegisterEvent(MissionEvent.WolfEnteredWoods);
}

public virtual void OnTriggerExit (Collider coll)
{
	if (NetworkController.IsLocalPlayer(coll.transform))
		mission.RegisterEvent(MissionEvent.WolfLeftWoods);
}

public virtual void Main ()
{
}
}
