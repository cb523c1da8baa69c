[System.Serializable]
public class TrainPupsMission : Ep2Mission
{
	public static TrainPupsMission Main = new TrainPupsMission();

	public DialogFunction PupsHungryFunction;
	public string PupsHungryText;

	// The pups hear the howl through their own state machines.
	public static void RegisterHowl()
	{
	}
}
