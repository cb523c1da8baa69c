using UnityEngine;

[System.Serializable]
public class MissionZoneTrigger : MonoBehaviour
{

	private MissionZone missionZone;
	
	/// <summary>
	/// Holds a layer index from NameToLayer, not a bit mask, and is compared directly with
	/// gameObject.layer.
	/// </summary>
	private LayerMask playerLayer;
	
	public void Start()
	{
		playerLayer = LayerMask.NameToLayer("Player");
		missionZone = transform.parent.GetComponent(typeof(MissionZone)) as MissionZone;
	}
	
	public void OnTriggerEnter (Collider coll) 
	{
		if(coll.tag == "Player")
		{
			// The root object is recorded as the zone's creature before each call, since
			// MissionZone reads triggerCreature inside.
			missionZone.triggerCreature = coll.transform.root.gameObject;
			missionZone.OnZoneEnter(collider);
		}
	}
	
	public void OnTriggerExit (Collider coll)
	{
		if(coll.tag == "Player")
		{
			missionZone.triggerCreature = coll.transform.root.gameObject;
			missionZone.OnZoneExit(collider);
		}
	}
	
	public void OnTriggerStay(Collider coll)
	{
		//only trigger if you are the player colliding and using the missionTrigger script NOT simple 
		//collider entering still invokes the trigger
		if(coll.tag != null && coll.gameObject.layer == playerLayer && 
		missionZone.triggerCreature == coll.transform.root.gameObject)
			missionZone.OnZoneStay(collider);
	}
}
