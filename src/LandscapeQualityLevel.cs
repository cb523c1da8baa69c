/*
 * Orders six quality levels by value, from fastest at zero to fantastic at five.
 */
using System;
using UnityEngine;

[Serializable]
public enum LandscapeQualityLevel
{
	fastest = 0,
	fast = 1,
	simple = 2,
	good = 3,
	beautiful = 4,
	fantastic = 5
}
