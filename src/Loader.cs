using System.Collections;
using UnityEngine;

public class Loader
{
	public delegate void LoaderFunc(SaveDescriptor sd);

	public static LoaderFunc initCallback;
	public static bool IsMultiplayer = false;
	public static bool IsJustFromMarking = false;

	// Runs the load one frame later on an object that survives it, so a notice shown just before
	// the call gets drawn.
	private class LoadRunner : MonoBehaviour
	{
		public IEnumerator LoadAfterFrame(int level)
		{
			yield return null;
			Application.LoadLevel(level);
			Destroy(gameObject);
		}
	}

	public static void LoadLevel(int level)
	{
		GameObject go = new GameObject("Loader");
		Object.DontDestroyOnLoad(go);
		LoadRunner runner = (LoadRunner)go.AddComponent(typeof(LoadRunner));
		runner.StartCoroutine(runner.LoadAfterFrame(level));
	}

	public static void LoadLevel(WQEpisode ep, SaveDescriptor sd)
	{
		if (initCallback != null) initCallback(sd);
		if (NetworkController.mainGameLevel > (int)ep) NetworkController.mainGameLevel = (int)ep;
		LoadLevel((int)ep);
	}

	public static void LoadSplash()
	{
		IsMultiplayer = GlobalState.DoNetworking;
		IsJustFromMarking = false;
		LoadLevel(0);
	}
}
