using UnityEngine;

[System.Serializable]
public class ScreenFade : MonoBehaviour
{
	public static ScreenFade singleton;

	/// <summary>
	/// Starts the named full-screen fade over the given seconds and returns at once.
	/// </summary>
	public void LoadSmooth(string fadeName, float seconds)
	{
		throw new System.NotImplementedException();
	}
}
