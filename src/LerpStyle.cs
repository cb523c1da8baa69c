/*
 * Chooses the easing that Mathfx.LerpWithStyle applies to a clamped fraction before lerping.
 */
using System;
using UnityEngine;

[Serializable]
public enum LerpStyle
{
	Linear = 0,
	Hermite = 1,
	Sinerp = 2,
	Coserp = 3
}
