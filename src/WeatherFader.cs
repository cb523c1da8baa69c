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

	// Each fade counts its kind up when it starts; an older fade of the same kind stops.
	private int sunX;
	private int sunY;
	private int ambient;
	private int sunLite;
	private int skyBox;
	private int channels;
	// The sun's angles as the fades set them, so the x and y fades do not read each other back.
	private Transform fadedSun;
	private Vector3 sunAngles;

	public virtual void Awake()
	{
		Main = this;
	}

	public virtual void OnDestroy()
	{
		if (Main == this)
			Main = null;
	}

	public IEnumerator FadeSunAngles(float seconds, Transform sun, string axis, float from, float to)
	{
		bool x = axis == "x";
		int fade = x ? ++sunX : ++sunY;
		if (fadedSun != sun)
		{
			fadedSun = sun;
			sunAngles = sun.eulerAngles;
		}
		for (float t = 0; sun && fade == (x ? sunX : sunY); t += Time.deltaTime)
		{
			float angle = Mathf.LerpAngle(from, to, t / seconds);
			if (x)
				sunAngles.x = angle;
			else
				sunAngles.y = angle;
			sun.eulerAngles = sunAngles;
			if (t >= seconds)
				yield break;
			yield return null;
		}
	}

	public IEnumerator FadeColors(float seconds, Color from, Color to)
	{
		int fade = ++ambient;
		for (float t = 0; fade == ambient; t += Time.deltaTime)
		{
			RenderSettings.ambientLight = Color.Lerp(from, to, t / seconds);
			if (t >= seconds)
				yield break;
			yield return null;
		}
	}

	public IEnumerator FadeSunLite(float seconds, Light light, Color color, float shadowStrength, float intensity)
	{
		int fade = ++sunLite;
		if (!light)
			yield break;
		Color fromColor = light.color;
		float fromShadow = light.shadowStrength;
		float fromIntensity = light.intensity;
		for (float t = 0; light && fade == sunLite; t += Time.deltaTime)
		{
			light.color = Color.Lerp(fromColor, color, t / seconds);
			light.shadowStrength = Mathf.Lerp(fromShadow, shadowStrength, t / seconds);
			light.intensity = Mathf.Lerp(fromIntensity, intensity, t / seconds);
			if (t >= seconds)
				yield break;
			yield return null;
		}
	}

	public bool HaveBlendedSkybox(string resourcesFolder)
	{
		LoadedMat = Resources.Load(resourcesFolder + "skybox_material", typeof(Material)) as Material;
		return LoadedMat != null;
	}

	public IEnumerator FadeSkyBox(float seconds, float fromBlend, float toBlend)
	{
		int fade = ++skyBox;
		Material sky = RenderSettings.skybox;
		for (float t = 0; sky && fade == skyBox; t += Time.deltaTime)
		{
			sky.SetFloat("_Blend", Mathf.Lerp(fromBlend, toBlend, t / seconds));
			if (t >= seconds)
				yield break;
			yield return null;
		}
	}

	/// <summary>
	/// Fades the main camera's colour correction from the first seven curves to the other seven;
	/// a channel with a missing curve is left alone.
	/// </summary>
	public IEnumerator FadeChannel(float seconds, AnimationCurve r, AnimationCurve g, AnimationCurve b, AnimationCurve z,
		AnimationCurve depthR, AnimationCurve depthG, AnimationCurve depthB, AnimationCurve toR, AnimationCurve toG,
		AnimationCurve toB, AnimationCurve toZ, AnimationCurve toDepthR, AnimationCurve toDepthG, AnimationCurve toDepthB)
	{
		int fade = ++channels;
		AnimationCurve[] from = new AnimationCurve[] { r, g, b, z, depthR, depthG, depthB };
		AnimationCurve[] to = new AnimationCurve[] { toR, toG, toB, toZ, toDepthR, toDepthG, toDepthB };
		for (float t = 0; fade == channels; t += Time.deltaTime)
		{
			ColorCorrectionCurves cc = Camera.main ? Camera.main.GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves : null;
			if (!cc)
				yield break;
			AnimationCurve[] now = new AnimationCurve[7];
			for (int i = 0; i < 7; i++)
				now[i] = (from[i] == null || to[i] == null) ? null : (t >= seconds ? to[i] : BlendCurves(from[i], to[i], t / seconds));
			if (now[0] != null) cc.redChannel = now[0];
			if (now[1] != null) cc.greenChannel = now[1];
			if (now[2] != null) cc.blueChannel = now[2];
			if (now[3] != null) cc.zCurve = now[3];
			if (now[4] != null) cc.depthRedChannel = now[4];
			if (now[5] != null) cc.depthGreenChannel = now[5];
			if (now[6] != null) cc.depthBlueChannel = now[6];
			if (t >= seconds)
				yield break;
			yield return null;
		}
	}

	// A curve between two curves: at every key time of either, the value lerped by amount.
	private static AnimationCurve BlendCurves(AnimationCurve from, AnimationCurve to, float amount)
	{
		ArrayList times = new ArrayList();
		foreach (Keyframe k in from.keys)
			if (!times.Contains(k.time)) times.Add(k.time);
		foreach (Keyframe k in to.keys)
			if (!times.Contains(k.time)) times.Add(k.time);
		times.Sort();
		Keyframe[] keys = new Keyframe[times.Count];
		for (int i = 0; i < keys.Length; i++)
		{
			float time = (float)times[i];
			keys[i] = new Keyframe(time, Mathf.Lerp(from.Evaluate(time), to.Evaluate(time), amount));
		}
		return new AnimationCurve(keys);
	}
}
