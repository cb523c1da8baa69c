using System.Collections;

/// <summary>
/// An episode 2 format save file: the episode 1 format with the episode 2 wolf, pups, den and
/// mission status. Carcass, StrangerStatistics and StrangerWolf are the episode 1 records.
/// </summary>
[System.Serializable]
public class SaveGameFacade2 : SaveGameFacade
{
	public WQEpisode episode;
	public new SaveGameFacade2.PCData pcData;
	public ArrayList pups;				// of SaveGameFacade2.Wolf, may be null
	public string den;
	public string missionStatus;

	[System.Serializable]
	public new class PCData : SaveGameFacade.PCData
	{
		public new SaveGameFacade2.Wolf wolf;
		public new SaveGameFacade2.MateData mate;
		public float[] ep2Territory;
	}

	[System.Serializable]
	public new class Wolf : SaveGameFacade.Wolf
	{
		public float extraFood;
		public bool startFinalJourneyMissionOnHowl;
	}

	[System.Serializable]
	public new class MateData
	{
		public SaveGameFacade2.Wolf wolf;
	}

	public static new SaveGameFacade2 NewSave(string fullPath)
	{
		SaveGameFacade2 save = new SaveGameFacade2();
		save.path = fullPath;
		return save;
	}

	public static new SaveGameFacade2 ReadSave(string fullPath)
	{
		return (SaveGameFacade2)Read(fullPath, typeof(SaveGameFacade2));
	}

	public static new SaveGameFacade2 ReadSave(string fullPath, bool flag)
	{
		return ReadSave(fullPath);
	}
}
