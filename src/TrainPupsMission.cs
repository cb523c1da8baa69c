using UnityEngine;

/// <summary>
/// The pups are born at the den; the pack feeds them and howls with them until their affinity to the pack is whole.
/// </summary>
[System.Serializable]
public class TrainPupsMission : Ep2Mission
{
	public static TrainPupsMission Main = new TrainPupsMission();

	public DialogFunction PupsHungryFunction;
	public string PupsHungryText;

	private bool toldHungry = false;

	public override string ToString()
	{
		return "Train Pups";
	}

	public override void Reset()
	{
		base.Reset();
		toldHungry = false;
		PuppyManager.PackAffinity = 0;
	}

	// A mission restored from a save keeps the pups the save brought back.
	protected override void Begin()
	{
		if (PuppyBrains.PuppyRegistry.Count == 0)
			PuppyManager.BirthLitter();
	}

	// The first hungry pup of the mission brings the hungry-pups dialog.
	public void PupsHungry()
	{
		if (MissionIsActive && !toldHungry) {
			toldHungry = true;
			PupsHungryFunction(PupsHungryText, this);
		}
	}

	// The pups in earshot of the wolf howl back; once the pack's affinity is whole, the pups go on to grow.
	public static void RegisterHowl()
	{
		Transform player = WolfWalker.singleton.transform;
		for (int i = 0; i < PuppyBrains.PuppyRegistry.Count; i++) {
			PuppyFSM pup = PuppyBrains.PuppyRegistry[i].pup;
			if ((pup.transform.position - player.position).magnitude <= pup.hearingDistance)
				pup.Howl();
		}
		if (Main.MissionIsActive && PuppyManager.PackAffinity >= 1)
			Main.Complete();
	}
}
