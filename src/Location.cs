/*
 * Lists three serializable locations with fixed values zero through two.
 */
using System;
using UnityEngine;

[Serializable]
public enum Location
{
	AmethystMtn = 0,
	SloughCreek = 1,
	SloughCreekSnow = 2
}
