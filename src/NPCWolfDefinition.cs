/*
 * Holds one fixed pack member's traits and copies them onto a fresh npcWolfPrefab instance at the
 * given transform. The creature is named after this GameObject, and pelt color then texture are
 * applied when a WolfPelts component exists in the spawned hierarchy.
 */
using System;
using UnityEngine;

[Serializable]
public class NPCWolfDefinition:MonoBehaviour{
	public GameObject npcWolfPrefab;
	public Sex sex=Sex.Male;
	public int peltIndex = 0;
	public Color peltColor=Color.grey;
	public float aggressiveness=0.5f;
	public float strength=5.0f;
	/// <summary>
	/// Not read here; the pack skips members with this set when spawning.
	/// </summary>
	public bool isDead=false;
	
	public virtual GameObject InstantiateNPC(Transform tr){
		//spawn point is based on the given transform
		GameObject newWolfInstance=Instantiate(npcWolfPrefab,tr.position,tr.rotation)as GameObject;
		Physiology wolfPhys=newWolfInstance.GetComponent(typeof(Physiology)) as Physiology;
		wolfPhys.sex=sex;
		wolfPhys.naturalAggressiveness=aggressiveness;
		wolfPhys.strength=strength;
		wolfPhys.creatureName=name;//creature name is the name of the GameObject 
		WolfPelts	wolfPelts=newWolfInstance.GetComponentInChildren(typeof(WolfPelts)) as WolfPelts;
		if(wolfPelts){
			wolfPelts.SetPeltColor(peltColor,newWolfInstance.transform);
			wolfPelts.SetPeltTexture(peltIndex,newWolfInstance.transform);
		}else
			print("NO WOLF PELT FOUND");
		return newWolfInstance;
	}
}
