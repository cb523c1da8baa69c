[System.Serializable]
public class FindDenMission : Ep2Mission
{
	public static FindDenMission Main = new FindDenMission();
	public static bool DenSelected = false;

	public override string ToString()
	{
		return "Find Den";
	}
}
