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

	public void Awake()
	{
		main = this;
	}

	// The time in game counts while a map is played.
	public void Update()
	{
		GlobalStated.PlayerStats.timeInGame += Time.deltaTime;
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
		throw new System.NotImplementedException();
	}

	public static void ResetStats()
	{
		GlobalStated.PlayerStats = new RuntimeWolfStats();
	}

	public void RegisterEvent(MissionEvent e)
	{
		switch (e) {
			case MissionEvent.ITEM_GOT_SOCIAL_HELP: socialActive = true; break;
			case MissionEvent.ITEM_FINISHED_SOCIAL_HELP: socialActive = false; GlobalStated.PlayerStats.strangerWolfSurvivals++; break;
			case MissionEvent.MaritalStatusExtended: GlobalStated.PlayerStats.dispersalMateEncounters++; break;
			case MissionEvent.RECRUITED_MATE: maritalStatus = true; break;
			case MissionEvent.Dead: socialActive = false; respawnStatus = false; GlobalStated.PlayerStats.deaths++; break;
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
		throw new System.NotImplementedException();
	}

	public bool TooManyBearsInTheWorld()
	{
		throw new System.NotImplementedException();
	}

	// The mate from NetworkController's prefab, paired with the player by SetMate.
	public GameObject InstantiateMate(Transform playerTransform, Vector3 position)
	{
		GameObject mate = NetworkController.CreateWolfMate(position, playerTransform.rotation);
		maritalStatus = true;
		mate.BroadcastMessage("SetMate", playerTransform);
		return mate;
	}

	public void SetPlayerTransform(Transform playerTransform)
	{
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

	public void RegisterStandaloneCarcass(Transform carcass, float destroyDistance, GameObject trigger, CreatureType spawn)
	{
		throw new System.NotImplementedException();
	}

	public void OnCarcassAreaTrigger(GameObject trigger)
	{
		throw new System.NotImplementedException();
	}

	public MissionState CurrentState()
	{
		throw new System.NotImplementedException();
	}

	public void CancelDefendCarcass()
	{
		throw new System.NotImplementedException();
	}

	public void OnElkHuntAreaTrigger(GameObject trigger)
	{
		throw new System.NotImplementedException();
	}

	public void OnCoyoteAreaTrigger(GameObject trigger)
	{
		throw new System.NotImplementedException();
	}

	public void OnHareAreaTrigger(GameObject trigger)
	{
		throw new System.NotImplementedException();
	}

	public void OnGrizzlyAreaTrigger(GameObject trigger)
	{
		throw new System.NotImplementedException();
	}

	public void CancelElkHunt()
	{
		throw new System.NotImplementedException();
	}

	public void CancelCoyotePickup()
	{
		throw new System.NotImplementedException();
	}

	public void CancelHarePickup()
	{
		throw new System.NotImplementedException();
	}

	public void CancelGrizzlyPickup()
	{
		throw new System.NotImplementedException();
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
