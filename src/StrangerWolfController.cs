using UnityEngine;

/// <summary>
/// Episode 2 control of the stranger wolf triggers: beside a trigger, it takes over re-arming it. The trigger spawns its
/// first stranger itself; after the wolf has left, this controller starts the encounter of the wolf's next entry. A
/// stranger's boldness is measured from the den (SocialController), so the trigger is open once a den is chosen.
/// </summary>
[System.Serializable]
public class StrangerWolfController : MonoBehaviour {
	bool armed;

	public virtual void Awake () {
		((StrangerWolfTrigger)GetComponent(typeof(StrangerWolfTrigger))).Ep2Controller();
	}

	public virtual void Update () {
		collider.enabled = FindDenMission.DenSelected;
	}

	public static void TriggerExit (GameObject trigger) {
		((StrangerWolfController)trigger.GetComponent(typeof(StrangerWolfController))).armed = true;
	}

	// As the trigger's own entry: the spawn is consumed, and starts only while the mission manager allows events.
	public virtual void OnTriggerEnter (Collider coll) {
		if (!armed || coll.tag != "Player")
			return;
		armed = false;
		if (!MissionFSM.main.GetLoadSaveLock())
			return;
		StrangerWolfTrigger trigger = (StrangerWolfTrigger)GetComponent(typeof(StrangerWolfTrigger));
		trigger.SetTriggerCreature(coll.transform.root.gameObject);
		trigger.SetCollider(coll);
		MissionFSM.main.RegisterEvent(MissionEvent.StrangerWolfAreaEntered);
		MissionFSM.main.OnStrangerWolfAreaTrigger(gameObject);
	}
}
