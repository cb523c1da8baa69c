using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class NPCPackDefinition:MonoBehaviour{
	public NPCWolfDefinition[] packMembers;
	public NPCRandomWolf randomWolfBase;
	
	public virtual void Awake(){
		// Instantiated packs keep the plain name that members store as packName.
		name=name.Replace("(Clone)",string.Empty);
	}

	/// <summary>
	/// Picks a random living member; with none alive, the pack's random wolf comes instead.
	/// </summary>
	public virtual GameObject InstantiateRandomPackMember(Transform tr){
		//make sure only the not dead wolves are instantiated
		ArrayList liveWolves=new ArrayList();
		foreach(NPCWolfDefinition npcWolf in packMembers)
			if(!npcWolf.isDead)
				liveWolves.Add(npcWolf);
		if(liveWolves.Count==0)
			return InstantiateRandomWolf(tr);
		// Random.Range with ints excludes the upper bound, so every index is valid.
		GameObject newWolfInstance=((NPCWolfDefinition)liveWolves[UnityEngine.Random.Range(0,
				liveWolves.Count)]).InstantiateNPC(tr);
		//update the newly created's pack name (in case the wolf strays away and falls in another pack)
		Physiology phys=newWolfInstance.GetComponent(typeof(Physiology)) as Physiology;
		// The spawned wolf is tagged with this pack even if its definition came elsewhere.
		phys.packName=name;
		return newWolfInstance;
	}
	
	public virtual GameObject InstantiateRandomWolf(Transform tr){
		GameObject newWolfInstance=randomWolfBase.InstantiateRandomNPC(tr);
		Physiology phys=newWolfInstance.GetComponent(typeof(Physiology)) as Physiology;
		phys.packName=name;
		return newWolfInstance;
	}
	
	public virtual NPCWolfDefinition GetMemberByName(string nm){
		foreach(NPCWolfDefinition member in packMembers)
			if(member.name==nm)
				return member;				
		// Null when no member has that GameObject name.
		return null;
	}
	
}
