using System;
using UnityEngine;

/// <summary>
/// The serializer's copy of a LandscapeQualitySettings, made by PrepareForSerializer.
/// </summary>
[Serializable]
public class LandscapeQualitySettingsBase
{
	public LandscapeQualityBase fastest;
	public LandscapeQualityBase fast;
	public LandscapeQualityBase simple;
	public LandscapeQualityBase good;
	public LandscapeQualityBase beautiful;
	public LandscapeQualityBase fantastic;
}
