/// <summary>
/// The first mission of episode 2: find a den and choose it (ChooseDenDialog registers it through
/// Ep2MissionManager.RegisteredDen).
/// </summary>
[System.Serializable]
public class FindDenMission : Ep2Mission
{
	public static FindDenMission Main = new FindDenMission();
	public static bool DenSelected = false;

	public override string ToString()
	{
		return "Find Den";
	}

	public override void MissionUpdate()
	{
		if (DenSelected)
			Complete();
	}
}
