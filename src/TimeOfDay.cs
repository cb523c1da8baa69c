using System;
using UnityEngine;

[Serializable]
public class TimeOfDay
{
public float sunHeading;

public float sunElevation;

public Color sunColor;

public float sunIntensity;

//additional intensity boost of the sun for weather brightness
public float sunIntensityBoost;

public Color ambientColor;

//determines how strong the shadow is
public float sunShadowStrength;

public Color globalFogColor;

public float bounceBoost;

public float bounceIntensity;

public Color waterColor;

public Color sunColorWeather;

public Color ambientColorWeather;

//determines sunshadowstrength given weather
public float sunShadowStrengthWeather;

/// <summary>
/// Colour correction curves applied for weather at this time of day.
/// </summary>
public ColorCorrectionCurvesSave weatherColorCorrex;

//determines intensity given weather
public float sunIntensityWeather;

public TimeOfDay()
{
this.sunIntensityBoost = 1;
}
}
