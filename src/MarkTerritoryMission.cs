using UnityEngine;

[System.Serializable]
public class MarkTerritoryMission : Ep2Mission
{
	public static MarkTerritoryMission Main = new MarkTerritoryMission();
	public static VoidFunction DisableFunction;
	public static BoolFunction Display;
	public static DenTerritory Territory;

	public VoidFunction CompletedCallback;
	// How much a howl marks the wedge of the territory it is heard in, and the marking of the whole that completes the mission.
	public float howlMarkQuality = 0.5f;
	public float completedPercentage = 100;

	public override string ToString()
	{
		return "Mark Territory";
	}

	// A howl inside the territory marks its wedge; the map shows the marking for a while.
	public void RegisterHowl(Transform player)
	{
		if (Territory == null) return;
		if (Territory.DistanceRatioFromCenter(player.position) <= 1) {
			int wedge = Territory.WedgeAt(player.position);
			Territory.WedgeQualities[wedge] = Mathf.Min(1, Territory.WedgeQualities[wedge] + howlMarkQuality);
		}
		Display(false);
		if (MissionIsActive && Territory.TotalTerritoryQualityPercentage >= completedPercentage) {
			MissionIsActive = false;
			CompletedCallback();
		}
	}

	// Spring comes: the map loads again from a save of the game with the pups' training next.
	public void ToSpring()
	{
		Ep2MissionManager.CurrentMission = TrainPupsMission.Main;
		Loader.LoadLevel(LoadSaveGame.loadTarget, Ep2MissionManager.SaveGame("Spring"));
	}
}
