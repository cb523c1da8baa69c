using System.Collections;
using UnityEngine;

/// <summary>
/// An episode 1 format save file. Nothing is written until Persist is called.
/// </summary>
[System.Serializable]
public class SaveGameFacade
{
	public SaveGameFacade.PCData pcData;
	public ArrayList carcasses;			// of SaveGameFacade.Carcass
	public ArrayList strangerWolves;	// of SaveGameFacade.StrangerWolf

	[System.Serializable]
	public class PCData
	{
		public SaveGameFacade.Wolf wolf;
		public int experience;
		public RuntimeWolfStats stats;
		public SaveGameFacade.MateData mate;
		public ArrayList npcsMetData = new ArrayList();	// of SaveGameFacade.StrangerStatistics
	}

	[System.Serializable]
	public class Wolf
	{
		public Vector3 location;
		public Quaternion rotation;
		public Sex sex;
		public string name;
		public float health;
		public float energy;
		public Color color;
		public int peltIndex;
		public float speed;
		public float strength;
		public float stamina;
		public float size;
	}

	[System.Serializable]
	public class MateData
	{
		public SaveGameFacade.Wolf wolf;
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

	public static SaveGameFacade NewSave(string fullPath)
	{
		throw new System.NotImplementedException();
	}

	public static SaveGameFacade ReadSave(string fullPath)
	{
		throw new System.NotImplementedException();
	}

	public static SaveGameFacade ReadSave(string fullPath, bool flag)
	{
		throw new System.NotImplementedException();
	}

	public void Persist()
	{
		throw new System.NotImplementedException();
	}
}
