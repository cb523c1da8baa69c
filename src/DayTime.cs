/*
 * Lists four serializable times of day with fixed values zero through three.
 */
using System;
using UnityEngine;

[Serializable]
public enum DayTime
{
	dawn = 0,
	afternoon = 1,
	dusk = 2,
	midnight = 3
}
