using UnityEngine;

/// <summary>
/// Decides when it rains, and tells the time of day manager through startPrecipitation.
/// </summary>
[System.Serializable]
public class WeatherManager : MonoBehaviour
{
	public delegate void PrecipitationFunc(bool precip, float intensity);

	public static PrecipitationFunc startPrecipitation;
	public static Transform Splash;
	public static bool IsRaining = false;
	public static WeatherManager Main;

	// Seconds between two looks at the sky (0: the weather stays as the level starts it), and the
	// chance that a look brings rain.
	public float checkInterval;
	public float rainChance;

	public virtual void Awake()
	{
		// Each level's WeatherHelper adds one onto the lasting NetworkController; the first stays.
		if (Main && Main != this)
		{
			Destroy(this);
			return;
		}
		Main = this;
	}

	public virtual void Start()
	{
		if (Main == this && checkInterval > 0)
			InvokeRepeating("CheckWeather", checkInterval, checkInterval);
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		// Every level starts clear (TimeOfDayManager.Start).
		IsRaining = false;
	}

	public virtual void CheckWeather()
	{
		WeatherHelper helper = (WeatherHelper)FindObjectOfType(typeof(WeatherHelper));
		// No rain where the level has no precipitation or weather effects are turned off.
		if (!helper)
			return;
		bool rain = helper.weatherEnabled && Random.value < rainChance;
		if (rain != IsRaining)
			SetPrecipitation(rain, Random.value);
	}

	public virtual void SetPrecipitation(bool rain, float intensity)
	{
		IsRaining = rain;
		if (startPrecipitation != null)
			startPrecipitation(rain, intensity);
	}
}
