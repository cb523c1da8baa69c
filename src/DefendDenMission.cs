[System.Serializable]
public class DefendDenMission : Ep2Mission
{
	public static DefendDenMission Main = new DefendDenMission();
}
