/// <summary>
/// Counts of what the player did in this game, and the time played in seconds.
/// </summary>
[System.Serializable]
public class RuntimeWolfStats
{
	public int elkHunts;
	public int cowElkKilled;
	public int bullElkKilled;
	public int coyotesKilled;
	public int haresKilled;
	public int carcassesFed;
	public int deaths;
	public int grizzliesChasedAway;
	public int strangerWolfSurvivals;
	public int dispersalMateEncounters;
	public float timeInGame;

	public RuntimeWolfStats Episode1Stats()
	{
		throw new System.NotImplementedException();
	}

	public void SetEpisode1Stats(RuntimeWolfStats stats)
	{
		throw new System.NotImplementedException();
	}

	public RuntimeWolfStats Episode2Stats()
	{
		throw new System.NotImplementedException();
	}

	public void SetEpisode2Stats(RuntimeWolfStats stats)
	{
		throw new System.NotImplementedException();
	}
}
