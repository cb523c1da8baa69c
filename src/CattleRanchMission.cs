[System.Serializable]
public class CattleRanchMission : Ep2Mission
{
	public static CattleRanchMission Main = new CattleRanchMission();

	public override string ToString()
	{
		return "Cattle Ranch";
	}
}
