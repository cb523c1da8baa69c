/*
 * Runs a stranger-wolf encounter in one area. Player entry notifies the mission manager, and a
 * later InstantiateCreature call spawns one NPC at the arena's NPCPos from the normal or the
 * dispersal pack, points both creatures at exit targets and enables the social controller. Leaving
 * with the stored collider ends the encounter: it shows dialogs depending on episode and flags,
 * destroys the NPC and cancels the mission. Under networking the object destroys itself in Start.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class StrangerWolfTrigger : MonoBehaviour
{
	GameObject triggerCreature;

	public NPCPackDefinition npcPackPrefab;
	public NPCPackDefinition dispersalPackPrefab;


	public int dispersalThreshold = 2;
	public float lifetimeCheckInterval = 20;
	public float maxStayAliveDistance = 30;
	public Transform npcExitTarget;
	public Transform pcExitTarget;
	public bool forceDispersal;
	GameObject npcInstance;
	NPCPackDefinition npcPackInstance;
	int npcsMet;

	NPCPackDefinition dispersalPackInstance;

	BoidBase npcBoid;
	Collider storedCollider;
	MissionFSM missionManager;

	Transform socialArena;
	SocialController socialController;
	StrangerWolfTrigger[] strangerWolfTriggers;

	bool ep2Controller;

	/// <summary>
	/// Cleared on player entry so one stay spawns only once; set again on exit unless the episode 2
	/// controller is in use.
	/// </summary>
	bool canSpawnStranger = true;
	bool firstDispersal;
	public static bool firstMate;
	GameObject startColl;

	QuestAlert dialogs;

public virtual void Awake ()
{
	missionManager = (MissionFSM)GameObject.Find("MissionManager").GetComponent(typeof(MissionFSM));
	socialArena = transform.Find("SocialArena");
	socialController = (SocialController)socialArena.GetComponent(typeof(SocialController));
	// Kept disabled until a creature is spawned.
	socialController.enabled = false;
}

public virtual void Start ()
{
	if (GlobalState.DoNetworking)
	{
		Destroy(gameObject);
		return;
	}
	dialogs = (QuestAlert) FindObjectOfType(typeof(QuestAlert));
	// Both pack instances are created once at the origin and then reused for every spawn.
	npcPackInstance = (NPCPackDefinition)Instantiate(npcPackPrefab, Vector3.zero, Quaternion.identity);
	dispersalPackInstance = (NPCPackDefinition)Instantiate(dispersalPackPrefab, Vector3.zero, Quaternion.identity);
	strangerWolfTriggers = (StrangerWolfTrigger[])FindObjectsOfType(typeof(StrangerWolfTrigger));
}

public virtual bool DispersalThresholdExceeded ()
{
	// Starts true, so an empty trigger list counts as exceeded; any one trigger under its own
	// threshold makes the result false. Example: counts 2 and 1 with thresholds of 2 give false.
	bool thresholdReached = true;
	for (int i = 0; i < strangerWolfTriggers.Length; i++)
		thresholdReached = thresholdReached && strangerWolfTriggers[i].npcsMet >= strangerWolfTriggers[i].dispersalThreshold;
	return thresholdReached;
}

public virtual void IncrementNPCsMet ()
{
	npcsMet++;
	if (Application.isEditor)
		print(npcsMet + " NPCs met in " + gameObject.name);
}

public virtual int GetNPCsMet ()
{
	return npcsMet;
}

public virtual void SetNPCsMet (int met)
{
	npcsMet = met;
}

public virtual int GetDispersalThreshold ()
{
	return dispersalThreshold;
}

public virtual void SetDispersalThreshold (int dt)
{
	dispersalThreshold = dt;
}

public virtual Transform GetSocialArena ()
{
	return socialArena;
}

public virtual void DoInstantiate (bool doit)
{
	StartCoroutine("InstantiateCreature", doit);
}

public virtual void InstantiateCreature (bool doit)
{
	// Does nothing when doit is false or an NPC already exists, so at most one NPC lives per
	// trigger.
	if (doit && !npcInstance)
	{
		var pos = socialArena.Find("NPCPos");
		if (Application.isEditor)
			print("NPCs met this territory: " + npcsMet);
		// && binds tighter than ||, so forceDispersal alone picks the dispersal pack. Otherwise it
		// needs an unmarried player, every threshold met and Random.value above 0.25, about a 75%
		// chance.
		if (!MissionFSM.main.GetMaritalStatus() && DispersalThresholdExceeded() && Random.value > 0.25f || forceDispersal)
		{
			npcInstance = dispersalPackInstance.InstantiateRandomPackMember( pos );
			MissionFSM.main.RegisterEvent(MissionEvent.MaritalStatusExtended);
		}
		else
			npcInstance = npcPackInstance.InstantiateRandomPackMember( pos );

		npcBoid = (BoidBase)npcInstance.GetComponent(typeof(BoidBase));
		npcBoid.GrowRoots();

		var phys = (Physiology)npcInstance.GetComponent(typeof(Physiology));
		phys.SetSWTrigger(gameObject);

		npcInstance.SendMessage("SetSeekTarget", npcExitTarget);
		triggerCreature.SendMessage("SetSeekTarget", pcExitTarget);

		socialController.enabled = true;
		socialController.Init(npcInstance);
	}
}

public virtual void SetTriggerCreature (GameObject trig)
{
	triggerCreature = trig;
}

public virtual void SetCollider (Collider coll)
{
	storedCollider = coll; 
}

public virtual void Ep2Controller ()
{
	ep2Controller = true;
}

public virtual void OnTriggerEnter (Collider coll)
{
	if(coll.tag == "Player")
	{
		if (!canSpawnStranger)
			return;
		canSpawnStranger = false;
		triggerCreature = coll.transform.root.gameObject;
		storedCollider = coll;
		
		// Events are registered only while the load/save lock returns true; canSpawnStranger stays
		// cleared either way.
		if (missionManager.GetLoadSaveLock())
		{
			missionManager.RegisterEvent(MissionEvent.StrangerWolfAreaEntered);
			missionManager.OnStrangerWolfAreaTrigger(gameObject);
			if (!WolfWalker.singleton.mate)
				missionManager.RegisterEvent(MissionEvent.StrangerVocalized);

			if (startColl)
				startColl.active = true;
		}
	}
}

public virtual void OnTriggerExit (Collider coll)
{
	Debug.Log("StrangerWolfTrigger OnTriggerExit");
	// Only the collider stored on entry ends the encounter; other colliders leaving are ignored.
	if (coll == storedCollider)
	{
		missionManager.RegisterEvent(MissionEvent.StrangerWolfDeparted);
		StartCoroutine(EndEncounter(false));
		if (ep2Controller)
			StrangerWolfController.TriggerExit(gameObject);
		if (coll.tag == "Player" && !ep2Controller)
			canSpawnStranger = true;
	}
}

public static void SetFirstMateFound (bool found)
{
	firstMate = found;
}

public virtual void RegisterCollider (GameObject go)
{
	startColl = go;
}

public virtual IEnumerator EndEncounter (bool wasArena)
{
	WolfFSM wolfFSM = (WolfFSM)WolfWalker.singleton.GetComponent(typeof(WolfFSM));
	wolfFSM.FrozenSocialEncounter = false;
	// In episode 1 an arena ending may wait 4 seconds and show dialog 1 once, and other endings
	// may show dialog 2 once and shut the social controller down. In other episodes an arena
	// ending shows dialog 15 after 4 seconds. Arena endings leave the social controller running.
	if (GlobalStated.CurrentEpisode == WQEpisode.WE_1)
	{
		if (wasArena)
		{
			if (DispersalThresholdExceeded() && !firstDispersal && !firstMate && !socialController.hasMate)
			{
				yield return new WaitForSeconds(4);
				dialogs.StartCoroutine( dialogs.ShowDialog(1) );
				firstDispersal = true;
			}
		}
		else
		{
			if (socialController.hasMate && !firstMate)
			{
				dialogs.StartCoroutine( dialogs.ShowDialog(2) );
				firstMate = true;
			}
				
			socialController.Shutdown();
			socialController.enabled = false;
			if (startColl)
				startColl.active = true;
		}
	}
	else if (wasArena)
	{
		yield return new WaitForSeconds(4);
		dialogs.StartCoroutine( dialogs.ShowDialog(15) );
	}
	else
	{
		socialController.Shutdown();
		socialController.enabled = false;
		if (startColl)
			startColl.active = true;
	}

	if (npcInstance)
		Destroy(npcInstance.gameObject);
	missionManager.CancelStrangerWolfMission(gameObject);
}

public virtual void Main ()
{
}
}
