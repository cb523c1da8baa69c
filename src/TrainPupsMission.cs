[System.Serializable]
public class TrainPupsMission : Ep2Mission
{
	public static TrainPupsMission Main = new TrainPupsMission();

	public DialogFunction PupsHungryFunction;
	public string PupsHungryText;

	public static void RegisterHowl()
	{
		throw new System.NotImplementedException();
	}
}
