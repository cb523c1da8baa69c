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

	// A copy for a save, so later play does not change what was saved.
	public RuntimeWolfStats Episode1Stats()
	{
		RuntimeWolfStats stats = new RuntimeWolfStats();
		stats.SetEpisode1Stats(this);
		return stats;
	}

	public void SetEpisode1Stats(RuntimeWolfStats stats)
	{
		elkHunts = stats.elkHunts;
		cowElkKilled = stats.cowElkKilled;
		bullElkKilled = stats.bullElkKilled;
		coyotesKilled = stats.coyotesKilled;
		haresKilled = stats.haresKilled;
		carcassesFed = stats.carcassesFed;
		deaths = stats.deaths;
		grizzliesChasedAway = stats.grizzliesChasedAway;
		strangerWolfSurvivals = stats.strangerWolfSurvivals;
		dispersalMateEncounters = stats.dispersalMateEncounters;
		timeInGame = stats.timeInGame;
	}

	public RuntimeWolfStats Episode2Stats()
	{
		return Episode1Stats();
	}

	public void SetEpisode2Stats(RuntimeWolfStats stats)
	{
		SetEpisode1Stats(stats);
	}
}
