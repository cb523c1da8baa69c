using System.Collections;
using UnityEngine;

/// <summary>
/// The litter: the den it lives at, the pups' names, pack affinity and the pups' save data.
/// </summary>
public static class PuppyManager
{
	public static Den Den;
	public static float PackAffinity = 0.0f;
	public static Ep2Mission.DialogFunction AllPupsDiedFunction;
	public static string AllPupsDiedText;

	// Of SaveGameFacade2.Wolf, null when there are no pups: the live pups as records, and records set bring the pups back.
	public static ArrayList SaveData
	{
		get
		{
			if (PuppyBrains.PuppyRegistry.Count == 0)
				return null;
			ArrayList records = new ArrayList();
			foreach (PuppyBrains brains in PuppyBrains.PuppyRegistry)
			{
				SaveGameFacade2.Wolf w = new SaveGameFacade2.Wolf();
				Physiology phys = (Physiology)brains.pup.GetComponent(typeof(Physiology));
				w.location = brains.pup.transform.position;
				w.rotation = brains.pup.transform.rotation;
				w.sex = phys.sex;
				w.name = phys.creatureName;
				w.health = phys.health;
				w.energy = brains.pup.food;
				w.size = brains.Weight;
				records.Add(w);
			}
			return records;
		}
		set
		{
			if (value == null)
				return;
			foreach (SaveGameFacade2.Wolf w in value)
			{
				PuppyFSM pup = Spawn(w.location, w.rotation, w.sex, w.name);
				((Physiology)pup.GetComponent(typeof(Physiology))).health = w.health;
				pup.food = w.energy;
				pup.brains.Weight = w.size;
			}
		}
	}

	static PuppyFSM Spawn(Vector3 position, Quaternion rotation, Sex sex, string name)
	{
		PuppyFSM pup = (PuppyFSM)NetworkController.CreateWolfPup(position, rotation).GetComponent(typeof(PuppyFSM));
		Physiology phys = (Physiology)pup.GetComponent(typeof(Physiology));
		phys.sex = sex;
		phys.creatureName = name;
		pup.brains.Health = phys.health;
		return pup;
	}

	// A litter, one pup for each of the HUD's pup icons, born around the den, nameless until the player names them.
	public static void BirthLitter()
	{
		WolfMeters meters = (WolfMeters)Object.FindObjectOfType(typeof(WolfMeters));
		for (int i = 0; i < meters.pupStatusTex.Length; i++)
		{
			Vector3 at = Den.transform.position + Quaternion.Euler(0, i * 360 / meters.pupStatusTex.Length, 0) * Vector3.forward;
			PuppyFSM pup = Spawn(TerrainUtility.GroundPoint(at), Quaternion.Euler(0, Random.Range(0, 360), 0), (Sex)Random.Range(0, 2), string.Empty);
			pup.food = pup.maxFood;
		}
	}

	public static string[] GetNames()
	{
		string[] names = new string[PuppyBrains.PuppyRegistry.Count];
		for (int i = 0; i < names.Length; i++)
			names[i] = ((Physiology)PuppyBrains.PuppyRegistry[i].pup.GetComponent(typeof(Physiology))).creatureName;
		return names;
	}

	public static void SetNames(string[] names)
	{
		for (int i = 0; i < PuppyBrains.PuppyRegistry.Count && i < names.Length; i++)
			((Physiology)PuppyBrains.PuppyRegistry[i].pup.GetComponent(typeof(Physiology))).creatureName = names[i];
	}

	// The HUD's pup icons: each live pup's shows its health, the rest are blank.
	public static void ShowPupHealth()
	{
		GameObject displays = GameObject.Find("Wolf Displays");
		int icons = ((WolfMeters)displays.GetComponent(typeof(WolfMeters))).pupStatusTex.Length;
		for (int i = 0; i < icons; i++)
		{
			ArrayList arr = new ArrayList();
			arr.Add(i);
			arr.Add(i < PuppyBrains.PuppyRegistry.Count ? ((Physiology)PuppyBrains.PuppyRegistry[i].pup.GetComponent(typeof(Physiology))).getHealthFraction() : 0.0f);
			displays.SendMessage("SetPupHealth", arr);
		}
	}

	public static void PupDied()
	{
		ShowPupHealth();
		if (PuppyBrains.PuppyRegistry.Count == 0)
			AllPupsDiedFunction(AllPupsDiedText, Ep2MissionManager.CurrentMission);
	}
}
