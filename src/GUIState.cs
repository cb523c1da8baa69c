/*
 * Names GUI states; None is zero, so it is the default value.
 */
using System;
using UnityEngine;

[Serializable]
public enum GUIState
{
	None = 0,
	Dialog = 1,
	Countdown = 2
}
