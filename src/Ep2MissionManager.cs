using UnityEngine;
using System.Collections;

/// <summary>
/// The episode 2 mission progression: the current mission, the chosen den and the saved mission state.
/// MissionFSM drives it each frame of a single-player episode 2 level.
/// </summary>
public static class Ep2MissionManager
{
	public static Ep2Mission CurrentMission;
	public static bool LoadedFinalJourney = false;

	// The story's missions in their order; the cattle ranch is a side trip from any of them.
	private static Ep2Mission[] progression = { FindDenMission.Main, DefendDenMission.Main, MarkTerritoryMission.Main,
		TrainPupsMission.Main, GrowPupsMission.Main, FinalJourneyMission.Main };
	private static Ep2Mission[] all = { FindDenMission.Main, DefendDenMission.Main, MarkTerritoryMission.Main,
		TrainPupsMission.Main, GrowPupsMission.Main, FinalJourneyMission.Main, CattleRanchMission.Main };
	// The story mission that a side mission returns to.
	private static Ep2Mission storyMission;
	private static string registeredDen;

	// The name of the chosen den's object; setting it registers that den for the pups, the territory and the find-den mission.
	public static string RegisteredDen
	{
		get { return registeredDen; }
		set {
			registeredDen = value;
			PuppyManager.Den = null;
			MarkTerritoryMission.Territory = null;
			FindDenMission.DenSelected = false;
			GameObject go = string.IsNullOrEmpty(value) ? null : GameObject.Find(value);
			if (go) {
				PuppyManager.Den = (Den)go.GetComponent(typeof(Den));
				MarkTerritoryMission.Territory = PuppyManager.Den.Territory;
				FindDenMission.DenSelected = true;
			}
		}
	}

	// Pups are named while they are trained.
	public static bool CanNamePups
	{
		get { return TrainPupsMission.Main.MissionIsActive; }
	}

	// "current|story|" then each mission's unlocked flag (1/0) and its own status, '|' apart.
	public static string EncodedMissionStatus
	{
		get {
			string s = IndexOf(CurrentMission) + "|" + IndexOf(storyMission);
			foreach (Ep2Mission m in all)
				s += "|" + (m.MissionIsUnlocked ? "1" : "0") + m.Status;
			return s;
		}
		set {
			if (string.IsNullOrEmpty(value))
				return;
			string[] parts = value.Split('|');
			ResetMissions();
			for (int i = 0; i < all.Length; i++) {
				all[i].MissionIsUnlocked = parts[i + 2].StartsWith("1");
				all[i].Status = parts[i + 2].Substring(1);
				if (all[i].MissionIsUnlocked)
					all[i].StartBehaviours();
			}
			int current = int.Parse(parts[0]), story = int.Parse(parts[1]);
			storyMission = story < 0 ? null : all[story];
			LoadedFinalJourney = current == IndexOf(FinalJourneyMission.Main);
			if (current >= 0)
				Begin(all[current], true);
		}
	}

	private static int IndexOf(Ep2Mission m)
	{
		return System.Array.IndexOf(all, m);
	}

	private static void ResetMissions()
	{
		foreach (Ep2Mission m in all)
			m.Reset();
		CurrentMission = null;
		storyMission = null;
		LoadedFinalJourney = false;
		FinalJourneyMission.Main.JourneyComplete = false;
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
		ResetMissions();
		RegisteredDen = null;
		PuppyManager.SaveData = null;
		DenTerritory.SaveData = null;
	}

	// Each frame of a single-player episode 2 level: once the level's save is loaded (or none), a game with no mission
	// reached yet begins with finding a den; the current mission runs.
	public static void Update()
	{
		if (LoadSaveGame.loadTarget != WQEpisode.WE_2 || GlobalState.DoNetworking || !WolfWalker.singleton)
			return;
		if (CurrentMission == null && !FindDenMission.Main.MissionIsUnlocked && LoadSaveGame.saveDescriptor == null)
			StartMission(FindDenMission.Main);
		else if (CurrentMission != null && CurrentMission.MissionIsActive)
			CurrentMission.MissionUpdate();
	}

	public static bool IsSideMission(Ep2Mission m)
	{
		return System.Array.IndexOf(progression, m) < 0;
	}

	private static void Begin(Ep2Mission m, bool firstRun)
	{
		if (!IsSideMission(m))
			storyMission = m;
		else if (CurrentMission != null && CurrentMission != m)
			CurrentMission.MissionIsActive = false;
		CurrentMission = m;
		m.Start(firstRun);
	}

	public static void StartMission(Ep2Mission m)
	{
		Begin(m, true);
	}

	// A story mission hands on to the next; a side mission goes back to the story mission it left.
	public static void MissionCompleted(Ep2Mission m)
	{
		if (m != CurrentMission)
			return;
		if (IsSideMission(m)) {
			CurrentMission = storyMission;
			if (storyMission != null)
				storyMission.MissionIsActive = true;
			return;
		}
		int next = System.Array.IndexOf(progression, m) + 1;
		CurrentMission = null;
		if (next < progression.Length)
			StartMission(progression[next]);
	}

	public static void StartCattleRanch()
	{
		if (CurrentMission != CattleRanchMission.Main)
			StartMission(CattleRanchMission.Main);
	}

	public static void StrangerWolfFailure()
	{
	}

	public static void StrangerWolfSuccess()
	{
		if (DefendDenMission.Main.MissionIsActive)
			DefendDenMission.Main.StrangerWolfSuccess();
	}

	// All pups died: a new litter is trained, the missions after it are locked again.
	public static void ResetToTrainPups()
	{
		for (int i = System.Array.IndexOf(progression, TrainPupsMission.Main); i < progression.Length; i++)
			progression[i].Reset();
		StartMission(TrainPupsMission.Main);
	}

	// The final triumph dialog closed: the journey, and the game, are complete.
	public static void GameCompleted()
	{
		FinalJourneyMission.Main.JourneyComplete = true;
		if (CurrentMission == FinalJourneyMission.Main)
			FinalJourneyMission.Main.Complete();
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
