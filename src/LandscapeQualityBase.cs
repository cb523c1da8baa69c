using System;
using UnityEngine;

/// <summary>
/// The serializer's copy of a LandscapeQuality: the same fields, made by PrepareForSerializer.
/// </summary>
[Serializable]
public class LandscapeQualityBase : LandscapeQuality
{
}
