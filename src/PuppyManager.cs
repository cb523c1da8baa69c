using System.Collections;

/// <summary>
/// The litter: the den it lives at, the pups' names, pack affinity and the pups' save data.
/// </summary>
public static class PuppyManager
{
	public static Den Den;
	public static float PackAffinity = 0.0f;
	public static Ep2Mission.DialogFunction AllPupsDiedFunction;
	public static string AllPupsDiedText;

	public static ArrayList SaveData;		// of SaveGameFacade2.Wolf, null when there are no pups

	public static string[] GetNames()
	{
		throw new System.NotImplementedException();
	}

	public static void SetNames(string[] names)
	{
		throw new System.NotImplementedException();
	}
}
