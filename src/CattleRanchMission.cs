using UnityEngine;

[System.Serializable]
public class CattleRanchMission : Ep2Mission
{
	public static CattleRanchMission Main = new CattleRanchMission();

	// The ranch's level, and the save of the player's game that leaving the ranch loads again.
	public string ranchLevel = "CattleRanch";
	public SaveDescriptor PlayerSave;
	private Ep2Mission returnTo;

	public override string ToString()
	{
		return "Cattle Ranch";
	}

	// The ranch's gate: the dialog asks; OK leads in, Cancel stays out. The trip is on until the ranch is entered.
	public override void Begin()
	{
		MissionIsActive = true;
		returnTo = Ep2MissionManager.CurrentMission;
		base.Begin();
	}

	public override void MissionExit()
	{
		if (Ep2MissionManager.CurrentMission != this || !MissionIsActive) return;
		MissionIsActive = false;
		Ep2MissionManager.CurrentMission = returnTo;
	}

	// In: the game is saved with the wolf back outside the gate (the ranch mission done when it was the one to do), and the ranch loads.
	public override void InitGUIFinished(bool finished)
	{
		if (!finished || Ep2MissionManager.CurrentMission != this || !MissionIsActive) return;
		FirstRun = false;
		Ep2MissionManager.CurrentMission = returnTo;
		if (returnTo == this) Ep2MissionManager.NextMission(this);
		Transform wolf = WolfWalker.singleton.transform;
		Bounds gate = ((TriggerCattleRanch)Object.FindObjectOfType(typeof(TriggerCattleRanch))).collider.bounds;
		Vector3 away = wolf.position - gate.center;
		away.y = 0;
		wolf.position = gate.center + away.normalized * (gate.extents.x + wolf.collider.bounds.extents.z + 1);
		wolf.rotation = Quaternion.LookRotation(away);
		PlayerSave = Ep2MissionManager.SaveGame("Cattle Ranch");
		Application.LoadLevel(ranchLevel);
	}
}
