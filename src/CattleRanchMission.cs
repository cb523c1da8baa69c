using UnityEngine;

[System.Serializable]
public class CattleRanchMission : Ep2Mission
{
	public static CattleRanchMission Main = new CattleRanchMission();

	// The ranch's level, and the save of the player's game that leaving the ranch loads again.
	public string ranchLevel = "CattleRanch";
	public SaveDescriptor PlayerSave;

	public override string ToString()
	{
		return "Cattle Ranch";
	}

	// In: the trip is done, the game is saved with the wolf back outside the gate, and the ranch loads.
	protected override void Run()
	{
		Complete();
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
