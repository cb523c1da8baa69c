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

	// The missions in the order they come.
	public static Ep2Mission[] Missions = { FindDenMission.Main, DefendDenMission.Main, TrainPupsMission.Main, MarkTerritoryMission.Main,
		CattleRanchMission.Main, GrowPupsMission.Main, FinalJourneyMission.Main };

	// A digit a mission, in order: 0 not reached, 1 reached, 2 current with its start to come, 3 current and running.
	// Setting it (last in a load) restores the missions over the loaded level, with the registered den.
	public static string EncodedMissionStatus
	{
		get {
			string status = "";
			foreach (Ep2Mission m in Missions)
				status += !m.MissionIsUnlocked ? "0" : m != CurrentMission ? "1" : m.MissionIsActive ? "3" : "2";
			return status;
		}
		set {
			GameObject den = string.IsNullOrEmpty(RegisteredDen) ? null : GameObject.Find(RegisteredDen);
			PuppyManager.Den = den ? (Den)den.GetComponent(typeof(Den)) : null;
			FindDenMission.DenSelected = PuppyManager.Den != null;
			CurrentMission = null;
			FinalJourneyMission.Main.JourneyComplete = false;
			for (int i = 0; i < Missions.Length; i++) {
				char c = value != null && i < value.Length ? value[i] : '0';
				Missions[i].MissionIsUnlocked = c != '0';
				Missions[i].MissionIsActive = c == '3';
				Missions[i].FirstRun = c == '0' || c == '2';
				if (c >= '2') CurrentMission = Missions[i];
			}
			LoadedFinalJourney = CurrentMission == FinalJourneyMission.Main;
			foreach (Ep2Mission m in Missions)
				if (m.MissionIsUnlocked) m.Resume();
			// The final journey waits for the howl or the map's Start Journey.
			if (CurrentMission && !CurrentMission.MissionIsActive && !LoadedFinalJourney)
				CurrentMission.Begin();
		}
	}

	// The mission after the given one is reached and becomes current; its start comes when the level is loaded again.
	public static void NextMission(Ep2Mission mission)
	{
		int i = System.Array.IndexOf(Missions, mission) + 1;
		if (i <= 0 || i >= Missions.Length) return;
		Missions[i].MissionIsUnlocked = true;
		Missions[i].FirstRun = true;
		CurrentMission = Missions[i];
	}

	// Saves the game in a folder of the save folder that the save lists leave out, for a level to load again.
	public static SaveDescriptor SaveGame(string name)
	{
		SaveDescriptor sd = new SaveDescriptor();
		sd.Path = SaveUtil.SavePath + "Missions" + System.IO.Path.DirectorySeparatorChar;
		sd.SaveName = sd.PrettyName = name;
		sd.SaveFormat = sd.Episode = WQEpisode.WE_2;
		System.IO.Directory.CreateDirectory(sd.Path);
		SaveUtil.saveCallback("Missions" + System.IO.Path.DirectorySeparatorChar + name);
		return sd;
	}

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
		if (CattleRanchMission.Main.MissionIsUnlocked && !CattleRanchMission.Main.MissionIsActive)
			CattleRanchMission.Main.Begin();
	}

	public static void StrangerWolfFailure()
	{
		throw new System.NotImplementedException();
	}

	public static void StrangerWolfSuccess()
	{
		throw new System.NotImplementedException();
	}

	public static void ResetToTrainPups()
	{
		throw new System.NotImplementedException();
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
