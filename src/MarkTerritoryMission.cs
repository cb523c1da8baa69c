using UnityEngine;

[System.Serializable]
public class MarkTerritoryMission : Ep2Mission
{
	public static MarkTerritoryMission Main = new MarkTerritoryMission();
	public static VoidFunction DisableFunction;
	public static BoolFunction Display;
	public static DenTerritory Territory;

	public VoidFunction CompletedCallback;

	public void RegisterHowl(Transform player)
	{
		throw new System.NotImplementedException();
	}

	public void ToSpring()
	{
		throw new System.NotImplementedException();
	}
}
