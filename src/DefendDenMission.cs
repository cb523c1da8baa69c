/// <summary>
/// Stand up to a stranger wolf near the chosen den: an encounter not run from ends the mission.
/// </summary>
[System.Serializable]
public class DefendDenMission : Ep2Mission
{
	public static DefendDenMission Main = new DefendDenMission();

	public override string ToString()
	{
		return "Defend Den";
	}

	public void StrangerWolfSuccess()
	{
		if (running)
			Complete();
	}
}
