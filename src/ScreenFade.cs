using System.Collections;
using UnityEngine;

[System.Serializable]
public class ScreenFade : MonoBehaviour
{
	public static ScreenFade singleton;

	// The fades by name: the colour the screen goes to, and whether it stays (a blip comes back).
	public string[] fadeNames = new string[0];
	public Color[] fadeColors = new Color[0];
	public bool[] fadeStays = new bool[0];

	public void Awake()
	{
		singleton = this;
		guiTexture.enabled = false;
	}

	/// <summary>
	/// Starts the named full-screen fade over the given seconds and returns at once.
	/// </summary>
	public void LoadSmooth(string fadeName, float seconds)
	{
		int i = System.Array.IndexOf(fadeNames, fadeName);
		if (i < 0) {
			Debug.Log("No fade " + fadeName);
			return;
		}
		StopAllCoroutines();
		StartCoroutine(Fade(fadeColors[i], fadeStays[i], seconds));
	}

	private IEnumerator Fade(Color color, bool stays, float seconds)
	{
		guiTexture.enabled = true;
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			color.a = stays ? t / seconds : 1 - Mathf.Abs(2 * t / seconds - 1);
			guiTexture.color = color;
			yield return null;
		}
		color.a = stays ? 1 : 0;
		guiTexture.color = color;
		guiTexture.enabled = stays;
	}
}
