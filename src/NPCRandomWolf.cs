/*
 * Spawns a copy of npcWolfPrefab at the given transform and randomizes its Physiology: a coin-flip
 * sex, health and aggressiveness spread around the prefab's own values, and a name drawn from
 * randomNames, or "Wolf" when that list is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class NPCRandomWolf:MonoBehaviour{
	public GameObject npcWolfPrefab;
	public string[] randomNames;
	public virtual GameObject InstantiateRandomNPC(Transform tr){
		//spawn point is based on the given transform
		GameObject newWolfInstance=Instantiate(npcWolfPrefab,tr.position,tr.rotation)as GameObject;
		Physiology wolfPhys=newWolfInstance.GetComponent(typeof(Physiology)) as Physiology;
		if(UnityEngine.Random.value>=0.5f)
			wolfPhys.sex=Sex.Female;
		else
			wolfPhys.sex=Sex.Male;
		// Example: a prefab maxHealth of 80 gives Range(50,110), rounded up; the upper bound never
		// falls below 100.
		wolfPhys.maxHealth=Mathf.Ceil(UnityEngine.Random.Range(
			Mathf.Max(0,wolfPhys.maxHealth-30),
			Mathf.Max(wolfPhys.maxHealth+30,100)));
		wolfPhys.health=wolfPhys.maxHealth;
		wolfPhys.naturalAggressiveness=UnityEngine.Random.Range(
			Mathf.Max(0,wolfPhys.naturalAggressiveness-0.3f),
			Mathf.Max(wolfPhys.naturalAggressiveness+0.3f,1));
		wolfPhys.aggressiveness=wolfPhys.naturalAggressiveness;
		if(randomNames.Length>0)
		wolfPhys.creatureName=randomNames[UnityEngine.Random.Range(0,randomNames.Length)];
		else
			wolfPhys.creatureName="Wolf";
		return newWolfInstance;
	}
}
