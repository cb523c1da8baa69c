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
}
