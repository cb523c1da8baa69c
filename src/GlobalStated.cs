using System.Collections;
using UnityEngine;

public class GlobalStated
{
	// The episode being played (LoadSaveGame.loadTarget is the one being loaded into).
	public static WQEpisode CurrentEpisode = WQEpisode.WE_1;
	public static RuntimeWolfStats PlayerStats = new RuntimeWolfStats();

	/// <summary>
	/// Remembers a behaviour that is enabled only while the given episode is played.
	/// </summary>
	public static void RegisterBehaviour(MonoBehaviour b, WQEpisode ep)
	{
		b.StartCoroutine(EnableInEpisode(b, ep));
	}

	// The registrant disables itself right after registering, so the episode is checked a frame later.
	private static IEnumerator EnableInEpisode(MonoBehaviour b, WQEpisode ep)
	{
		yield return null;
		if (b && CurrentEpisode == ep) b.enabled = true;
	}
}
