using UnityEngine;

/// <summary>
/// The event and quest state machine on the "MissionManager" object. main points at the live one.
/// </summary>
[System.Serializable]
public class MissionFSM : MonoBehaviour
{
	public static MissionFSM main;

	private Transform player;
	private bool socialActive = false;
	private bool maritalStatus = false;
	private bool respawnStatus = false;
	private bool loadSaveLock = false;
	private bool elkHuntStatus = false;
	// The stranger-wolf trigger whose mission runs; one at a time.
	private GameObject strangerTrigger;

	// The carcass that a load places; the coyotes and the grizzly that come to a carcass.
	public GameObject carcassPrefab;
	public GameObject coyoteFlockPrefab;
	public GameObject grizzlyFlockPrefab;
	public int coyotesAtCarcass = 3;
	// They come out this far from the carcass, on the far side from the wolf.
	public float competitorDistance = 20;
	public int maxCoyotes = 8;
	public int maxBears = 1;

	private MissionState state = new MissionState();
	private bool coyotePickup = false;
	private bool harePickup = false;
	private bool grizzlyPickup = false;
	private GameObject competitors;
	private float competitorDestroyDistance;

	public void Awake()
	{
		main = this;
		state.stateName = "Explore";
		// An episode 1 save brings no episode 2 state: the progression starts clean.
		if (LoadSaveGame.saveDescriptor != null && LoadSaveGame.saveDescriptor.SaveFormat == WQEpisode.WE_1)
			Ep2MissionManager.Shutdown();
	}

	// The time in game counts while a map is played. The coyotes or grizzly at a carcass go once the wolf is
	// destroyDistance away from them, or all are gone; that ends the carcass defence.
	public void Update()
	{
		GlobalStated.PlayerStats.timeInGame += Time.deltaTime;
		Ep2MissionManager.Update();
		if (competitors && player && (competitors.transform.position - player.position).magnitude > competitorDestroyDistance)
		{
			((FlockBase)competitors.GetComponent(typeof(FlockBase))).DestroyMembers();
			Destroy(competitors);
		}
		else if (!competitors && state.stateName == "DefendCarcass")
			SetState("Explore");
	}

	private void SetState(string name)
	{
		Debug.Log("MissionFSM: " + state.stateName + " -> " + name);
		state.stateName = name;
	}

	private static int CountOf(CreatureType type)
	{
		int count = 0;
		foreach (Physiology phys in FindObjectsOfType(typeof(Physiology)))
			if (phys.CreatureType == type)
				count++;
		return count;
	}

	/// <summary>
	/// A state of the machine, as CurrentState returns it.
	/// </summary>
	[System.Serializable]
	public class MissionState
	{
		public string stateName;

		public string StateName()
		{
			return stateName;
		}
	}

	public static void PlaceCarcass(Vector3 location, float foodValue)
	{
		GameObject carcass = (GameObject)Instantiate(main.carcassPrefab, location, Quaternion.identity);
		((Carcass)carcass.GetComponentInChildren(typeof(Carcass))).foodPoints = foodValue;
	}

	public static void ResetStats()
	{
		GlobalStated.PlayerStats = new RuntimeWolfStats();
	}

	public void RegisterEvent(MissionEvent e)
	{
		Debug.Log("MissionFSM: event " + e + " in " + state.stateName);
		switch (e) {
			case MissionEvent.ITEM_GOT_SOCIAL_HELP: socialActive = true; break;
			case MissionEvent.ITEM_FINISHED_SOCIAL_HELP: socialActive = false; GlobalStated.PlayerStats.strangerWolfSurvivals++; break;
			case MissionEvent.MaritalStatusExtended: GlobalStated.PlayerStats.dispersalMateEncounters++; break;
			case MissionEvent.RECRUITED_MATE: maritalStatus = true; break;
			case MissionEvent.Dead: socialActive = false; respawnStatus = false; GlobalStated.PlayerStats.deaths++; break;
			case MissionEvent.LoadCredits: ((CreditsWindow)FindObjectOfType(typeof(CreditsWindow))).enabled = true; break;
		}
	}

	public bool GetSocialActive()
	{
		return socialActive;
	}

	public bool GetMaritalStatus()
	{
		return maritalStatus;
	}

	public bool GetRespawnStatus()
	{
		return respawnStatus;
	}

	public bool GetLoadSaveLock()
	{
		return loadSaveLock;
	}

	public bool GetElkHuntStatus()
	{
		return elkHuntStatus;
	}

	public bool TooManyCoyotesInTheWorld()
	{
		return CountOf(CreatureType.Coyote) >= maxCoyotes;
	}

	public bool TooManyBearsInTheWorld()
	{
		return CountOf(CreatureType.Grizzly) >= maxBears;
	}

	// The mate from NetworkController's prefab, paired with the player by SetMate.
	public GameObject InstantiateMate(Transform playerTransform, Vector3 position)
	{
		GameObject mate = NetworkController.CreateWolfMate(position, playerTransform.rotation);
		maritalStatus = true;
		mate.BroadcastMessage("SetMate", playerTransform);
		return mate;
	}

	// A wolf that replaces the one set before is a respawn, until the Dead event that ends the old one.
	public void SetPlayerTransform(Transform playerTransform)
	{
		respawnStatus = player && player != playerTransform;
		player = playerTransform;
	}

	public void SetMultiPlayer()
	{
		loadSaveLock = false;
	}

	public void SetSinglePlayer()
	{
		loadSaveLock = true;
	}

	// Coyotes or a grizzly come to the carcass the wolf found, and the wolf has it to defend.
	public void RegisterStandaloneCarcass(Transform carcass, float destroyDistance, GameObject trigger, CreatureType spawn)
	{
		if (competitors || !player || (spawn == CreatureType.Coyote ? TooManyCoyotesInTheWorld() : TooManyBearsInTheWorld()))
			return;
		Vector3 away = carcass.position - player.position;
		away.y = 0;
		Vector3 position = TerrainUtility.GroundPoint(carcass.position + away.normalized * competitorDistance);
		competitors = (GameObject)Instantiate(spawn == CreatureType.Coyote ? coyoteFlockPrefab : grizzlyFlockPrefab, position, Quaternion.identity);
		competitors.SendMessage("SetFlockEnemy", player);
		competitors.SendMessage("SetMemberCount", spawn == CreatureType.Coyote ? coyotesAtCarcass : 1);
		competitors.SendMessage("SpawnFlock");
		competitorDestroyDistance = destroyDistance;
		trigger.SendMessage("RegisterCoyotes", competitors);
		SetState("DefendCarcass");
	}

	public void OnCarcassAreaTrigger(GameObject trigger)
	{
		trigger.SendMessage("DoInstantiate", true);
	}

	public MissionState CurrentState()
	{
		return state;
	}

	public void CancelDefendCarcass()
	{
		SetState("Explore");
	}

	// One elk hunt at a time.
	public void OnElkHuntAreaTrigger(GameObject trigger)
	{
		if (elkHuntStatus)
			return;
		elkHuntStatus = true;
		GlobalStated.PlayerStats.elkHunts++;
		SetState("ElkHunt");
		trigger.SendMessage("DoInstantiate", true);
	}

	// One pickup of each kind at a time.
	public void OnCoyoteAreaTrigger(GameObject trigger)
	{
		trigger.SendMessage("DoInstantiate", !coyotePickup);
		coyotePickup = true;
	}

	public void OnHareAreaTrigger(GameObject trigger)
	{
		trigger.SendMessage("DoInstantiate", !harePickup);
		harePickup = true;
	}

	public void OnGrizzlyAreaTrigger(GameObject trigger)
	{
		trigger.SendMessage("DoInstantiate", !grizzlyPickup);
		grizzlyPickup = true;
	}

	public void CancelElkHunt()
	{
		elkHuntStatus = false;
		if (state.stateName == "ElkHunt")
			SetState("Explore");
	}

	public void CancelCoyotePickup()
	{
		coyotePickup = false;
	}

	public void CancelHarePickup()
	{
		harePickup = false;
	}

	public void CancelGrizzlyPickup()
	{
		grizzlyPickup = false;
	}

	// The trigger spawns its stranger at once, unless another trigger's stranger mission still runs.
	public void OnStrangerWolfAreaTrigger(GameObject trigger)
	{
		if (strangerTrigger)
			return;
		strangerTrigger = trigger;
		((StrangerWolfTrigger)trigger.GetComponent(typeof(StrangerWolfTrigger))).DoInstantiate(true);
	}

	public void CancelStrangerWolfMission(GameObject trigger)
	{
		if (strangerTrigger == trigger)
			strangerTrigger = null;
	}
}
