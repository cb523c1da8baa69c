/*
 * Collects every object tagged FixedMission at wake-up. When networking is on, it turns off
 * territory, den, rendezvous and cattle-ranch zones by setting their type to None and deactivating
 * their Collider and MapMarker children.
 */
using UnityEngine;

[System.Serializable]
public class Missions : MonoBehaviour
{
	public GameObject[] fixedMissions;
	
	public void Awake() {
		fixedMissions = GameObject.FindGameObjectsWithTag("FixedMission");
		
		// Offline, the list is gathered but no zone is changed.
		if(!GlobalState.DoNetworking) return;
		
		for(int i=0;i<fixedMissions.Length;i++)
		{
			MissionZone fixedMission = fixedMissions[i].GetComponent(typeof(MissionZone)) as MissionZone;
			if(fixedMission)
			{
				switch(fixedMission.myMissionType)
				{
				case FixedMissionType.TerritoryChallenge:
				case FixedMissionType.DenDefense:
				case FixedMissionType.Rendezvous:
				case FixedMissionType.CattleRanch:
					fixedMission.myMissionType = FixedMissionType.None;
					(fixedMissions[i].transform.Find("Collider")).gameObject.active = false;
					(fixedMissions[i].transform.Find("MapMarker")).gameObject.active = false;
					break;
				}
			}
		}
	}
	
}
