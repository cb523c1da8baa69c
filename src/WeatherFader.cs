using System.Collections;
using UnityEngine;

/// <summary>
/// Fades for time of day and weather changes; the callers run them as coroutines.
/// </summary>
[System.Serializable]
public class WeatherFader : MonoBehaviour
{
	public static WeatherFader Main;
	// Blended skybox found by HaveBlendedSkybox.
	public Material LoadedMat;

	public IEnumerator FadeSunAngles(float seconds, Transform sun, string axis, float from, float to)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator FadeColors(float seconds, Color from, Color to)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator FadeSunLite(float seconds, Light light, Color color, float shadowStrength, float intensity)
	{
		throw new System.NotImplementedException();
	}

	public bool HaveBlendedSkybox(string resourcesFolder)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator FadeSkyBox(float seconds, float fromBlend, float toBlend)
	{
		throw new System.NotImplementedException();
	}

	public IEnumerator FadeChannel(float seconds, AnimationCurve r, AnimationCurve g, AnimationCurve b, AnimationCurve z,
		AnimationCurve depthR, AnimationCurve depthG, AnimationCurve depthB, AnimationCurve toR, AnimationCurve toG,
		AnimationCurve toB, AnimationCurve toZ, AnimationCurve toDepthR, AnimationCurve toDepthG, AnimationCurve toDepthB)
	{
		throw new System.NotImplementedException();
	}
}
