using UnityEngine;
using System.Collections;

/// <summary>
/// The episode 2 mission progression: the current mission, the chosen den and the saved mission state.
/// </summary>
public static class Ep2MissionManager
{
	public static Ep2Mission CurrentMission;
	public static string RegisteredDen;
	public static bool CanNamePups = false;
	public static bool LoadedFinalJourney = false;

	public static string EncodedMissionStatus;

	// Clears the episode 2 progression before a new game or an episode 2 save.
	public static void Shutdown()
	{
		CurrentMission = null;
		RegisteredDen = null;
		CanNamePups = false;
		LoadedFinalJourney = false;
		EncodedMissionStatus = null;
		PuppyManager.SaveData = null;
		DenTerritory.SaveData = null;
	}

	public static void StartCattleRanch()
	{
		throw new System.NotImplementedException();
	}

	public static void StrangerWolfFailure()
	{
		throw new System.NotImplementedException();
	}

	public static void StrangerWolfSuccess()
	{
		throw new System.NotImplementedException();
	}

	// After all pups died the pack starts over with a new litter.
	public static void ResetToTrainPups()
	{
		CurrentMission.MissionIsActive = false;
		PuppyManager.PackAffinity = 0;
		TrainPupsMission.Main.Begin();
	}

	public static void GameCompleted()
	{
		throw new System.NotImplementedException();
	}

	// The elk hunt areas of the map, as each one starts; those of an earlier map are gone.
	public static ArrayList ElkHuntingGrounds = new ArrayList();

	public static void RegisterElkHuntingGrounds(Transform huntingGrounds)
	{
		for (int i = ElkHuntingGrounds.Count - 1; i >= 0; i--)
			if (!(Transform)ElkHuntingGrounds[i])
				ElkHuntingGrounds.RemoveAt(i);
		ElkHuntingGrounds.Add(huntingGrounds);
	}
}
