using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissionZone : MonoBehaviour
{
	public FixedMissionType myMissionType;
	public GameObject missionTrigger;
	public GameObject triggerCreature;
	
	// scent trail stuff (interpreted by the Trigger script on the Mission Trigger)
	public int scentSpokes = 3;
	public int scentParticlesPerFrame = 10;
	public GameObject scentPrefab;
	public bool positionIsRandom = true;

	public AudioClip missionStartSound;
	public float missionSoundVolume = 0.7f;
	public float missionSoundDelay = 5.0f;
	
	private CompassController compassUnit;
	
	private CreatureTrigger elkHunt;
	private StrangerWolfTrigger stranger;
	
	private GameObject scentTrails;
	private Transform triggerTransform;
	private string scentLabel = "";
	
	private MissionFSM missionManager;
	
	private bool findDialogTriggered = false;
	
	private bool compassDisabled = false;
	
	public void Start()
	{
		missionManager =  FindObjectOfType(typeof(MissionFSM)) as MissionFSM;
		
		compassUnit = GameObject.Find("CompassUnit").GetComponent(typeof(CompassController)) as CompassController;
		
		// Marker x and z are both set to the collider diameter, so radius 10 gives a 20 by 20
		// footprint.
		//resize map marker
		Vector3 markerScale = transform.Find("MapMarker").transform.localScale;
		markerScale.x = (transform.Find("Collider").GetComponent(typeof(SphereCollider)) as SphereCollider).radius*2;
		transform.Find("MapMarker").transform.localScale = markerScale;
		markerScale = transform.Find("MapMarker").transform.localScale;
		markerScale.z = (transform.Find("Collider").GetComponent(typeof(SphereCollider)) as SphereCollider).radius*2;
		transform.Find("MapMarker").transform.localScale = markerScale;
		
		if(myMissionType == FixedMissionType.ElkHunt)
		{
			elkHunt = missionTrigger.GetComponent(typeof(CreatureTrigger)) as CreatureTrigger;
			scentLabel = "Elk";
		}
		
		if(myMissionType == FixedMissionType.TerritoryChallenge)
		{
			stranger = missionTrigger.GetComponent(typeof(StrangerWolfTrigger)) as StrangerWolfTrigger;
			scentLabel = "Territory Marker";
		}
		
		triggerTransform = missionTrigger.transform;
		// Needs an AudioSource on this object; audio is null otherwise.
		audio.volume = missionSoundVolume;
	}	
	
	public IEnumerator PlaySoundOnEnter(object theSound){
		//dont do stuff if in Den select
		if(!System.String.IsNullOrEmpty(Ep2MissionManager.RegisteredDen))
			yield break;
		
		if(missionSoundDelay != 0)
			yield return new WaitForSeconds(Random.Range(5.0f, missionSoundDelay));
		
		audio.volume = missionSoundVolume;
		audio.PlayOneShot((AudioClip)theSound);
	}
	
	public void TriggerChooseDen(){
		//play sound
		StartCoroutine(PlaySoundOnEnter(missionStartSound));
		//the time invariant explanation of the den situation
		ChooseDenDialog.Instantiate((GetComponent(typeof(DenDescriptor)) as DenDescriptor).chooseDenExplanation, GetComponent(typeof(DenDescriptor)) as DenDescriptor);
		//boolean to let us know we shouldnt bother getting in a find den state anymore
		findDialogTriggered = true;
	}
	
	public void TriggerDenNearby(){
		//play sound
		StartCoroutine(PlaySoundOnEnter(missionStartSound));
		//ya we found one
		ChooseDenDialog.InstantiateNearby();
		//boolean to let us know we shouldnt bother getting in a find den state anymore
		findDialogTriggered = true;
	}
	
	/// <summary>
	/// Called every frame while inside; covers a mate that appears after entry, which OnZoneEnter
	/// would have missed.
	/// </summary>
	public void OnZoneStay(Collider trigBy) {	
		//if is part of Den Defense and mate exists but som reason wolf doesnt know it yet, and dialog hasnt been triggered to find den, update him
		if(WolfWalker.singleton.mate!=null && !FindDenMission.DenSelected && !findDialogTriggered && myMissionType == FixedMissionType.DenDefense && Ep2MissionManager.CurrentMission!=null && Ep2MissionManager.CurrentMission.ToString().StartsWith("Find Den"))//Ep2MissionManager.CurrentMission == Find/Choose den
		{
			Debug.Log("TRIGGER NAME " + trigBy.name, trigBy.gameObject);
			//if inner circle, trigger the dialog boxes
			if(trigBy.name == "Inner Collider")
				TriggerChooseDen();
			else //otherwise, a den you are near but not in it
				TriggerDenNearby();
		}
	}
	
	public void SWWarningDialog(){
		(FindObjectOfType(typeof(QuestAlert)) as QuestAlert).StartCoroutine((FindObjectOfType(typeof(QuestAlert)) as QuestAlert).ShowDialog(13));
	}
	
	public void OnZoneEnter(Collider trigBy)
	{
		Debug.Log("Player entered zone " + name + " of type " + myMissionType);
		// Branches are exclusive; the order decides priority, so Final Journey handling wins over
		// the plain territory tutorial.
		if(myMissionType == FixedMissionType.Rendezvous && GetComponent(typeof(Rendezvous)) != null && FinalJourneyMission.Main.MissionIsActive)
		{
			FinalJourneyMission.RendezvousTriggered();
		}
		else if(myMissionType == FixedMissionType.TerritoryChallenge && FinalJourneyMission.Main.MissionIsActive)
		{
			// Hands FinalJourneyMission a callback so it can raise the stranger warning from this
			// zone later.
			FinalJourneyMission.StrangerWarningDialog = SWWarningDialog;
			FinalJourneyMission.SWZoneBreached(transform.parent);
		}
		else if(myMissionType == FixedMissionType.TerritoryChallenge)
		{
			if(GlobalStated.CurrentEpisode == WQEpisode.WE_1)
				(FindObjectOfType(typeof(QuestAlert)) as QuestAlert).StartCoroutine((FindObjectOfType(typeof(QuestAlert)) as QuestAlert).ShowTutorial(6));
			else
				(FindObjectOfType(typeof(QuestAlert)) as QuestAlert).StartCoroutine((FindObjectOfType(typeof(QuestAlert)) as QuestAlert).ShowTutorial(16));
			
			StartCoroutine(PlaySoundOnEnter(missionStartSound));
		}
		else if(myMissionType == FixedMissionType.ElkHunt && !missionManager.GetElkHuntStatus() && NetworkController.IsLocalPlayer(triggerCreature.transform))
		{
			(FindObjectOfType(typeof(QuestAlert)) as QuestAlert).StartCoroutine((FindObjectOfType(typeof(QuestAlert)) as QuestAlert).ShowTutorial(7));
			
			StartCoroutine(PlaySoundOnEnter(missionStartSound));
		}
		else if(myMissionType == FixedMissionType.DenDefense && !FindDenMission.DenSelected)//only add stuff if den not already chosen
		{
			//if Ep2MissionManager.CurrentMission == Find/Choose den
			if(Ep2MissionManager.CurrentMission!=null && Ep2MissionManager.CurrentMission.ToString().StartsWith("Find Den"))
			{
				Debug.Log("TRIGGER NAME " + trigBy.name, trigBy.gameObject);
				//if inner circle, trigger the dialog boxes
				if(trigBy.name == "Inner Collider")
					TriggerChooseDen();
				else //otherwise, a den you are near but not in it
					TriggerDenNearby();
			}
			else
			{
				//fairly sure its not a get den mission so reset the boolean
				Debug.Log("...Current mission not find den, its " + ((Ep2MissionManager.CurrentMission==null)?"null":Ep2MissionManager.CurrentMission.ToString()));
				// Reset so the den dialog can fire again once a Find Den mission starts.
				findDialogTriggered = false;
			}
		}
		else if(myMissionType == FixedMissionType.DenDefense)
		{
			Debug.Log("...den already selected");
			StartCoroutine(PlaySoundOnEnter(missionStartSound));
		}
		
		// One trail set per zone at a time; cleared only when OnZoneExit destroys it.
		if(scentPrefab && (scentTrails==null) && !missionManager.GetElkHuntStatus())
		{			
			// lay scent trails
			float radius = (gameObject.GetComponentInChildren(typeof(SphereCollider)) as SphereCollider).radius;
			
			// Moves the trigger to a random point inside the zone's sphere before snapping it to
			// the ground.
			if(positionIsRandom)
				triggerTransform.position = transform.position + Random.insideUnitSphere * radius ;
			
			// use the new (Unity 3) terrain engine
			TerrainData td = TerrainUtility.ActiveTerrain.terrainData;
			// GetInterpolatedHeight takes normalized 0..1 coordinates, so positions assume the
			// terrain sits at the world origin.
			float myHeight = td.GetInterpolatedHeight(triggerTransform.position.x / td.size.x, triggerTransform.position.z / td.size.z);
			Vector3 triggerPosition = triggerTransform.position;
			triggerPosition.y = myHeight;
			triggerTransform.position = triggerPosition;
		
			if(GlobalState.DoNetworking)
			{
				// Only the server spawns; clients get the trails through the buffered RPC, which
				// also reaches late joiners.
				if(Network.isServer)
				{
					scentTrails = Network.Instantiate(scentPrefab, triggerCreature.transform.position, Quaternion.identity, 0) as GameObject;
					// Networked spoke length is the distance from creature to trigger, while the
					// offline branch uses the collider width.
					scentTrails.networkView.RPC("LaySpokes", RPCMode.AllBuffered, triggerTransform.position, (triggerCreature.transform.position - triggerTransform.position).magnitude, 
					scentSpokes, scentParticlesPerFrame, scentLabel);
					
					if(elkHunt) elkHunt.RegisterScentTrails(scentTrails);
				}
			}
			else // not networked, just instantiate and lay scent trails
			{
				scentTrails = Instantiate(scentPrefab, triggerCreature.transform.position, Quaternion.identity) as GameObject;
				(scentTrails.GetComponent(typeof(LayDownScentTrail)) as LayDownScentTrail).LaySpokes(triggerTransform.position, trigBy.bounds.size.x, 
				scentSpokes, scentParticlesPerFrame, scentLabel);
				
				if(elkHunt) elkHunt.RegisterScentTrails(scentTrails);
			}
		}
		
		// Compass changes apply only for the local player, so remote wolves entering do not move
		// this player's icon.
		if(compassUnit.gameObject.active && !compassDisabled && NetworkController.IsLocalPlayer(triggerCreature.transform)) compassUnit.SetActiveMissionIcon(gameObject);
	}
	
	public void DisableCompass()
	{
		compassDisabled = true;
	}
	
	/// <summary>
	/// True when any Player-tagged object lies within half the collider's extents length of its
	/// center, a tighter test than the bounds.
	/// </summary>
	public static bool PlayersInZone(Collider trigBy)
	{
		GameObject[] wolves = GameObject.FindGameObjectsWithTag("Player");
		
		foreach(GameObject wolf in wolves)
		{
			if((trigBy.bounds.center - wolf.transform.position).magnitude < trigBy.bounds.extents.magnitude/2) return true;
		}
		return false;
	}
	
	public static void DestroyScentTrails(Collider trigBy, GameObject st)
	{
		if(!GlobalState.DoNetworking)
		{
			if(st) Destroy(st);
			return;
		}
	
		// Networked trails stay while any player remains near, so one wolf leaving does not strip
		// them from others.
		if(st && Network.isServer)
		{
			if(!trigBy || !PlayersInZone(trigBy))
			{
				// Buffered RPCs are removed first so late joiners don't replay LaySpokes on a
				// destroyed view.
				Network.RemoveRPCs(st.networkView.viewID);
				Network.Destroy(st);
			}
		}
	}
	
	public void OnZoneExit(Collider trigBy)
	{
		if(NetworkController.IsLocalPlayer(triggerCreature.transform) && compassUnit.gameObject.active && !compassDisabled) compassUnit.HideActiveMissionIcon(gameObject);
		// destroy any scent trails in this zone.
		if(scentTrails) DestroyScentTrails(trigBy, scentTrails);
	}
}
