/// <summary>
/// The pups grow on the food they are fed; when every pup has its full weight the pack can set out on its journey.
/// </summary>
[System.Serializable]
public class GrowPupsMission : Ep2Mission
{
	public static GrowPupsMission Main = new GrowPupsMission();

	public override string ToString()
	{
		return "Grow Pups";
	}

	public void PupFed()
	{
		if (!MissionIsActive)
			return;
		for (int i = 0; i < PuppyBrains.PuppyRegistry.Count; i++)
			if (PuppyBrains.PuppyRegistry[i].Weight < PuppyBrains.PuppyRegistry[i].pup.maxWeight)
				return;
		Complete();
	}
}
