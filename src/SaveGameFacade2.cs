using System.Collections;
using UnityEngine;

/// <summary>
/// An episode 2 format save file. Nothing is written until Persist is called.
/// </summary>
[System.Serializable]
public class SaveGameFacade2
{
	public WQEpisode episode;
	public SaveGameFacade2.PCData pcData;
	public ArrayList carcasses;			// of SaveGameFacade2.Carcass
	public ArrayList strangerWolves;	// of SaveGameFacade2.StrangerWolf
	public ArrayList pups;				// of SaveGameFacade2.Wolf, may be null
	public string den;
	public string missionStatus;

	[System.Serializable]
	public class PCData
	{
		public SaveGameFacade2.Wolf wolf;
		public int experience;
		public RuntimeWolfStats stats;
		public SaveGameFacade2.MateData mate;
		public ArrayList npcsMetData = new ArrayList();	// of SaveGameFacade2.StrangerStatistics
		public float[] ep2Territory;
	}

	[System.Serializable]
	public class Wolf
	{
		public Vector3 location;
		public Quaternion rotation;
		public Sex sex;
		public string name;
		public float health;
		public float Health;
		public float energy;
		public Color color;
		public int peltIndex;
		public float speed;
		public float strength;
		public float stamina;
		public float size;
		public float extraFood;
		public float ExtraFood;
		public bool startFinalJourneyMissionOnHowl;
	}

	[System.Serializable]
	public class MateData
	{
		public SaveGameFacade2.Wolf wolf;
	}

	[System.Serializable]
	public class Carcass
	{
		public Vector3 location;
		public float foodValue;
	}

	[System.Serializable]
	public class StrangerStatistics
	{
		public string triggerName;
		public int npcsMet;
		public int dispersalThreshold;
	}

	[System.Serializable]
	public class StrangerWolf
	{
		public string packName;
		public string name;
		public bool isAlive;
	}

	public static SaveGameFacade2 NewSave(string fullPath)
	{
		throw new System.NotImplementedException();
	}

	public static SaveGameFacade2 ReadSave(string fullPath)
	{
		throw new System.NotImplementedException();
	}

	public static SaveGameFacade2 ReadSave(string fullPath, bool flag)
	{
		throw new System.NotImplementedException();
	}

	public void Persist()
	{
		throw new System.NotImplementedException();
	}
}
