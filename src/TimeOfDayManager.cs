/*
 * Applies one of four preset times of day, with or without precipitation, to the scene: sun
 * rotation and light, ambient and fog color, skybox, lightmaps, camera color correction and a
 * precipitation object. SetTimeOfDay is the hub. It records the static currentDayTime, calls the
 * per-aspect setters and starts the lightmap coroutine. When WeatherFader.Main exists, most
 * changes are handed to its coroutines with a 3 second duration; otherwise values are assigned at
 * once. Asset folders under Resources come from GetPath, built from enum names. A scene load can
 * be given a time in advance through SetTimeOnNextLoad, which Start consumes once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TimeOfDayManager : MonoBehaviour {
	public TimesOfDay dayTimes;
	/// <summary>
	/// Static, so it is shared by all instances and outlives scene loads; SetWeatherCallback and
	/// SetColorCorrection read it instead of taking a time.
	/// </summary>
	public static DayTime currentDayTime;
	public Location levelLocation;
	/// <summary>
	/// Resources folder root; for example AmethystMtn at dusk with precipitation and lightmaps
	/// gives Atmospheres/AmethystMtn/dusk_weather_lightmaps/.
	/// </summary>
	public string basePath = "Atmospheres/";
	public Light sunLite;
	public Transform sun;
	public bool skyboxCompression = true;
	public bool precipitation;
	/// <summary>
	/// Set by SetTimeOnNextLoad and reset by Start after it applies timeToLoad; otherwise Start
	/// uses afternoon.
	/// </summary>
	public static bool setTimeOnLoad = false;
	public static DayTime timeToLoad;
	/// <summary>
	/// Preset and weather from the previous SetLightMaps run, used to skip reassigning lightmaps
	/// that did not change.
	/// </summary>
	public TimeOfDay lastTimeOfDay;
	public bool lastPrecip;
	
	/// <summary>
	/// Becomes true on the first entry into precipitation and is not cleared here, so the saved_
	/// fields keep the settings from before the first weather change.
	/// </summary>
	public bool hasSaved = false;
	public AnimationCurve saved_redChannel;
	public AnimationCurve saved_greenChannel;
	public AnimationCurve saved_blueChannel;
	public AnimationCurve saved_zCurve;
	public AnimationCurve saved_depthRedChannel;
	public AnimationCurve saved_depthGreenChannel;
	public AnimationCurve saved_depthBlueChannel;
	public bool saved_selectiveCc;
	public Color saved_selectiveFromColor;
	public Color saved_selectiveToColor;

	/// <summary>
	/// Assigns, rather than adds, the precipitation callback, so only this manager receives it; a
	/// WeatherFader component is added if the object lacks one.
	/// </summary>
	public virtual void Awake() {
		WeatherManager.startPrecipitation = SetWeatherCallback;
		if(!gameObject.GetComponent(typeof(WeatherFader)))
			gameObject.AddComponent(typeof(WeatherFader));
			
	}
	
	/// <summary>
	/// SetTimeOfDay calls SetWeather with intensity 1, so the second SetWeather call is what
	/// applies the requested intensity.
	/// </summary>
	public virtual void SetWeatherCallback(bool precip, float intensity) {
		SetTimeOfDay(currentDayTime, precip);
		SetWeather(precip, intensity);
	}
	
	public virtual void Start () {
		if(setTimeOnLoad) {
			SetTimeOfDay(timeToLoad, false);
			setTimeOnLoad = false;
		}
		else
			SetTimeOfDay(DayTime.afternoon, false);
	}
	
	public static void SetTimeOnNextLoad(DayTime tm) {
		setTimeOnLoad = true;
		timeToLoad = tm;
	}
	
	/// <summary>
	/// Uses the inspector precipitation flag, not the weather applied by the last call.
	/// </summary>
	public virtual void SetTimeOfDayToCurrent() {
		SetTimeOfDay(currentDayTime, precipitation);
	}
	
	/// <summary>
	/// The audio source is disabled only at midnight. SetLightMaps runs only up to its first yield
	/// here, so lightmap loading happens on a later frame, after UnloadUnusedAssets has been
	/// requested.
	/// </summary>
	public virtual void SetTimeOfDay(DayTime theDayTime, bool thePrecip) {
		Debug.Log("theDayTime = " + theDayTime);
		if(GetComponent<AudioSource>())
			if(theDayTime != DayTime.midnight)
				audio.enabled = true;
			else
				audio.enabled = false;
		currentDayTime = theDayTime;
		SetSun(theDayTime, thePrecip);
		SetSkybox(theDayTime, thePrecip);
		SetWater(theDayTime, thePrecip);
		SetWeather(thePrecip, 1.0f);
		StartCoroutine(SetLightMaps(theDayTime, thePrecip));
		Resources.UnloadUnusedAssets();
	}
	
	public virtual void SetCurrentDayTime(DayTime theDayTime) {
		currentDayTime = theDayTime;
	}
	
	/// <summary>
	/// Indices 0 to 3 map to dawn, afternoon, dusk and midnight; any other index changes nothing.
	/// </summary>
	public virtual void SetTimeOfDayByIndex(int dayIndex, bool thePrecip) {
		if(GetComponent<AudioSource>())
			audio.enabled = true;
		switch(dayIndex) {
			case 0:
				SetTimeOfDay(DayTime.dawn, thePrecip);
				break;
			case 1:
				SetTimeOfDay(DayTime.afternoon, thePrecip);
				break;
			case 2:
				SetTimeOfDay(DayTime.dusk, thePrecip);
				break;
			case 3:
				SetTimeOfDay(DayTime.midnight, thePrecip);
				if(GetComponent<AudioSource>())
					audio.enabled = false;
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Always applies the new time without precipitation.
	/// </summary>
	public virtual void AdvanceTimeOfDay(int to) {
		SetTimeOfDayByIndex(to, false);
	}
	
	public virtual void SetSun(DayTime theDayTime, bool thePrecip) {
		TimeOfDay theTimeOfDay = GetTimeOfDayFromDayTime(theDayTime);
		// Added to the preset heading. For example, a preset heading of 90 at AmethystMtn gives a
		// sun yaw of 180 + 90 - 225 = 45 degrees.
		float headingAdjust = 0;
		switch(levelLocation) {
			case Location.SloughCreek:
				headingAdjust = 0;
				break;
			case Location.SloughCreekSnow:
				headingAdjust = 0;
				break;
			case Location.AmethystMtn:
				headingAdjust = -225;
				break;
			default:
				break;
		}
		if(sun) {
			if(WeatherFader.Main != null) {
				// Both fades start from the sun's current Euler angles.
				StartCoroutine(WeatherFader.Main.FadeSunAngles(3, sun, "x", sun.transform.eulerAngles.x, theTimeOfDay.sunElevation));
				StartCoroutine(WeatherFader.Main.FadeSunAngles(3, sun, "y", sun.transform.eulerAngles.y, 180 + theTimeOfDay.sunHeading + headingAdjust));
			}
			else {
				// eulerAngles returns a copy, so each axis is edited on the copy and then written
				// back; y is read again after x is set.
				Vector3 sunAngles = sun.transform.eulerAngles;
				sunAngles.x = theTimeOfDay.sunElevation;
				sun.transform.eulerAngles = sunAngles;
				sunAngles = sun.transform.eulerAngles;
				sunAngles.y = 180 + theTimeOfDay.sunHeading + headingAdjust;
				sun.transform.eulerAngles = sunAngles;
			}
		}
	
		// Fog color is always set at once, never faded.
		RenderSettings.fogColor = theTimeOfDay.globalFogColor;
		// Clear weather uses the preset's base ambient and sun values, and precipitation uses its
		// Weather variants, the latter only when sunLite is set.
		if(!thePrecip) {
			if(WeatherFader.Main != null) {
				StartCoroutine(WeatherFader.Main.FadeColors(3, RenderSettings.ambientLight, theTimeOfDay.ambientColor));
				StartCoroutine(WeatherFader.Main.FadeSunLite(3, sunLite, theTimeOfDay.sunColor, theTimeOfDay.sunShadowStrength, theTimeOfDay.sunIntensity));
			}
			else {
				RenderSettings.ambientLight = theTimeOfDay.ambientColor;
				sunLite.color = theTimeOfDay.sunColor;
				sunLite.shadowStrength = theTimeOfDay.sunShadowStrength;
				sunLite.intensity = theTimeOfDay.sunIntensity;
			}
		}
		else if(sunLite) {
			if(WeatherFader.Main != null) {
				StartCoroutine(WeatherFader.Main.FadeColors(3, RenderSettings.ambientLight, theTimeOfDay.ambientColorWeather));
				StartCoroutine(WeatherFader.Main.FadeSunLite(3, sunLite, theTimeOfDay.sunColorWeather, theTimeOfDay.sunShadowStrengthWeather, theTimeOfDay.sunIntensityWeather));
			}
			else {
				RenderSettings.ambientLight = theTimeOfDay.ambientColorWeather;
				sunLite.color = theTimeOfDay.sunColorWeather;
				sunLite.shadowStrength = theTimeOfDay.sunShadowStrengthWeather;
				sunLite.intensity = theTimeOfDay.sunIntensityWeather;
			}
		}
	}

	
	/// <summary>
	/// Builds a LightmapData array of the same length as the scene's current one, loading
	/// LightmapFar-i and LightmapNear-i from the preset folder, for example LightmapFar-0. The
	/// array is assigned back only when there is no WeatherFader.Main, or when the preset or the
	/// weather differs from the last run, because changes take effect only on assignment.
	/// </summary>
	public virtual IEnumerator SetLightMaps(DayTime theDayTime, bool thePrecip) {
		yield return new WaitForSeconds(0.0f);

		string thePath = GetPath(levelLocation, theDayTime, thePrecip, AssetType._lightmaps);
		LightmapData[] lightmaps = LightmapSettings.lightmaps;
		for( int i = 0; i < LightmapSettings.lightmaps.Length; ++i )
		{
		
			LightmapData data = new LightmapData();
		
		
			data.lightmapFar = Resources.Load(thePath + "LightmapFar-" + i, typeof(Texture2D)) as Texture2D;
			data.lightmapNear = Resources.Load(thePath + "LightmapNear-" + i, typeof(Texture2D)) as Texture2D;
			lightmaps[i] = data;
		}
		// Check if moving to a new LM (time of day -or- weather change)
		if(WeatherFader.Main && (GetTimeOfDayFromDayTime(theDayTime) == lastTimeOfDay) && thePrecip == lastPrecip) {
			// This flags indoor levels to skip trying to load lightmaps through this method
		}
		else
			LightmapSettings.lightmaps = lightmaps;
		
		// Remembered so the next call can tell whether the time of day or the weather actually changed.
		lastTimeOfDay = GetTimeOfDayFromDayTime(theDayTime);
		lastPrecip = thePrecip;
	}
	
	/// <summary>
	/// Prefers a blended skybox held by WeatherFader.Main for this location and time. If none is
	/// held, it loads skybox_material from the plain or weather skybox folder.
	/// </summary>
	public virtual void SetSkybox(DayTime theDayTime, bool thePrecip) {
		string locationString = System.Enum.GetName(typeof(Location), levelLocation);
		string dayTimeString = System.Enum.GetName(typeof(DayTime), theDayTime);
		string blendSkyString = basePath + locationString + "/" + dayTimeString + "_blended_skybox/";
	
		if(WeatherFader.Main && WeatherFader.Main.HaveBlendedSkybox(blendSkyString)) {
			// First check if the loaded mat is the current skybox we're fading to - if not, load it and force set the blend
			// weight to 0.0 (since loaded would have a weight of 1.0 from previously being used by the WF)
			if(WeatherFader.Main.LoadedMat != RenderSettings.skybox) {
				RenderSettings.skybox = WeatherFader.Main.LoadedMat;
				// A newly switched blended material starts from blend 0, whatever the weather.
				RenderSettings.skybox.SetFloat("_Blend", 0.0f);
			}
			else {	// If it's been already loaded, then fade to whatever its blend needs to be to get to the correct one
				// When the blended skybox is already showing, it fades with the arguments 1 and 0
				// in clear weather, or 0 and 1 with precipitation.
				StartCoroutine(WeatherFader.Main.FadeSkyBox(3, (!thePrecip) ? 1 : 0, (!thePrecip) ? 0.0f : 1.0f));
			}
		}
		else {
			string thePath = GetPath(levelLocation, theDayTime, thePrecip, AssetType._skybox);
			RenderSettings.skybox = Resources.Load(thePath + "skybox_material", typeof(Material)) as Material;
		}
	}
	
	public virtual void SetWater(DayTime theDayTime, bool thePrecip) {
		TimeOfDay theTimeOfDay = GetTimeOfDayFromDayTime(theDayTime);
	}

	/// <summary>
	/// Color correction is applied first, even outside play mode. The result is false outside play
	/// mode, or when no object named Precipitation with a WeatherHelper exists. Intensity is sent
	/// before the on or off state.
	/// </summary>
	public virtual bool SetWeather(bool thePrecip, float theIntensity) {
		SetColorCorrection(currentDayTime, thePrecip);
		if (!Application.isPlaying) return false;
		GameObject precipitation = GameObject.Find("Precipitation");
		if (!precipitation) return false;
		Component weatherController = precipitation.GetComponent("WeatherHelper");
		if (!weatherController) return false;
		weatherController.SendMessage("SetIntensity", theIntensity);
		weatherController.SendMessage("SetWeather", thePrecip);
		return true;
	}
	
	/// <summary>
	/// Acts only when a main camera has ColorCorrectionCurves and WeatherFader.Main exists, and it
	/// reads the preset of currentDayTime rather than its argument. Precipitation enables
	/// correction and fades toward the preset's weather curves; clear weather fades back to the
	/// saved curves.
	/// </summary>
	public virtual void SetColorCorrection(DayTime theDayTime, bool thePrecip) {
		ColorCorrectionCurves cc = Camera.main.GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves;
		if(!cc)
			return;
	
		TimeOfDay theTimeOfDay = GetTimeOfDayFromDayTime(currentDayTime);
		if(WeatherFader.Main != null) {
			if(thePrecip) {
				cc.enabled = true;
				// Save off current settings (only time we'd do this is entering precipitation weather states)
				if(!hasSaved)
					SaveCurrentChannels(cc);
				// Fade things out (down & up)
				StartCoroutine(WeatherFader.Main.FadeChannel(3, cc.redChannel, cc.greenChannel, cc.blueChannel, cc.zCurve, cc.depthRedChannel, cc.depthGreenChannel, cc.depthBlueChannel,
																			theTimeOfDay.weatherColorCorrex.redChannel, theTimeOfDay.weatherColorCorrex.greenChannel, theTimeOfDay.weatherColorCorrex.blueChannel,
																			theTimeOfDay.weatherColorCorrex.zCurve, theTimeOfDay.weatherColorCorrex.depthRedChannel, theTimeOfDay.weatherColorCorrex.depthGreenChannel,
																			theTimeOfDay.weatherColorCorrex.depthBlueChannel));
				// Reload new settings (incase of any leftovers and time of day changes during weather)
				cc.redChannel = theTimeOfDay.weatherColorCorrex.redChannel;
				cc.greenChannel = theTimeOfDay.weatherColorCorrex.greenChannel;
				cc.blueChannel = theTimeOfDay.weatherColorCorrex.blueChannel;
				cc.zCurve = theTimeOfDay.weatherColorCorrex.zCurve;
				cc.depthRedChannel = theTimeOfDay.weatherColorCorrex.depthRedChannel;
				cc.depthGreenChannel = theTimeOfDay.weatherColorCorrex.depthGreenChannel;
				cc.depthBlueChannel = theTimeOfDay.weatherColorCorrex.depthBlueChannel;
				cc.selectiveCc = theTimeOfDay.weatherColorCorrex.selectiveCc;
				cc.selectiveFromColor = theTimeOfDay.weatherColorCorrex.selectiveFromColor;
				cc.selectiveToColor = theTimeOfDay.weatherColorCorrex.selectiveToColor;
			}
			else {
			
				StartCoroutine(WeatherFader.Main.FadeChannel(3, cc.redChannel, cc.greenChannel, cc.blueChannel, cc.zCurve, cc.depthRedChannel, cc.depthGreenChannel, cc.depthBlueChannel,
																			saved_redChannel, saved_greenChannel, saved_blueChannel,
																			saved_zCurve, saved_depthRedChannel, saved_depthGreenChannel,
																			saved_depthBlueChannel));
				// Restores only if a save happened; the 3 second disable delay below matches the
				// fade duration.
				RestoreCurrentChannels(cc);
		
				// At this point we should turn off correction since we arrived back at some flavor of non-weather
				Invoke("DisableCorrex", 3);
			}
		}
	

	}
	
	/// <summary>
	/// Records the camera's current curves and selective color settings and marks them saved.
	/// </summary>
	public virtual void SaveCurrentChannels(ColorCorrectionCurves correx) {
		saved_redChannel = correx.redChannel;
		saved_greenChannel = correx.greenChannel;
		saved_blueChannel = correx.blueChannel;
		saved_zCurve = correx.zCurve;
		saved_depthRedChannel = correx.depthRedChannel;
		saved_depthGreenChannel = correx.depthGreenChannel;
		saved_depthBlueChannel = correx.depthBlueChannel;
		saved_selectiveCc = correx.selectiveCc;
		saved_selectiveFromColor = correx.selectiveFromColor;
		saved_selectiveToColor = correx.selectiveToColor;
		hasSaved = true;
	}
	
	public virtual void RestoreCurrentChannels(ColorCorrectionCurves correx) {
		if(hasSaved) {
			correx.redChannel = saved_redChannel;
			correx.greenChannel = saved_greenChannel;
			correx.blueChannel = saved_blueChannel;
			correx.zCurve = saved_zCurve;
			correx.depthRedChannel = saved_depthRedChannel;
			correx.depthGreenChannel = saved_depthGreenChannel;
			correx.depthBlueChannel = saved_depthBlueChannel;
			correx.selectiveCc = saved_selectiveCc;
			correx.selectiveFromColor = saved_selectiveFromColor;
			correx.selectiveToColor = saved_selectiveToColor;
		}
	}
	
	/// <summary>
	/// Invoked by name after the return fade; it looks up the main camera again, so it does nothing
	/// if that camera has no correction.
	/// </summary>
	public virtual void DisableCorrex() {
		ColorCorrectionCurves cc = Camera.main.GetComponent(typeof(ColorCorrectionCurves)) as ColorCorrectionCurves;
		if(!cc)
			return;
			
		cc.enabled = false;
	}
	
	/// <summary>
	/// For example SloughCreek, dawn, no precipitation and _skybox gives basePath +
	/// SloughCreek/dawn_skybox/; precipitation inserts _weather before the asset type.
	/// </summary>
	public virtual string GetPath(Location theLocation, DayTime theDayTime, bool theWeather, AssetType theAssetType) {
		string locationString = System.Enum.GetName(typeof(Location), theLocation);
		string dayTimeString = System.Enum.GetName(typeof(DayTime), theDayTime);
		string assetTypeString = System.Enum.GetName(typeof(AssetType), theAssetType);
		string weatherString = "";
		if(theWeather)
			weatherString = "_weather";
		return(basePath + locationString + "/" + dayTimeString + weatherString + assetTypeString + "/");
	}
	
	/// <summary>
	/// Returns null for any DayTime outside the four presets.
	/// </summary>
	public virtual TimeOfDay GetTimeOfDayFromDayTime(DayTime theDayTime) {
		TimeOfDay result;
		switch(theDayTime) {
			case DayTime.dawn:
				result = dayTimes.dawn;
				break;
			case DayTime.afternoon:
				result = dayTimes.afternoon;
				break;
			case DayTime.dusk:
				result = dayTimes.dusk;
				break;
			case DayTime.midnight:
				result = dayTimes.midnight;
				break;
			default:
				result = null;
				break;
		}
		return result;
	}
	
	/// <summary>
	/// An index outside 0 to 3 returns default(DayTime), the enum's zero value.
	/// </summary>
	public virtual DayTime GetDayTimeByIndex(int dayIndex) {
		DayTime result = default(DayTime);
		switch(dayIndex) {
			case 0:
				result = DayTime.dawn;
				break;
			case 1:
				result = DayTime.afternoon;
				break;
			case 2:
				result = DayTime.dusk;
				break;
			case 3:
				result = DayTime.midnight;
				break;
			default:
				break;
		}
		return result;
	}
}

/// <summary>
/// Serializable so the four presets can be edited as one field of TimeOfDayManager.
/// </summary>
[System.Serializable]
public class TimesOfDay {
	public TimeOfDay dawn;
	public TimeOfDay afternoon;
	public TimeOfDay dusk;
	public TimeOfDay midnight;
}
