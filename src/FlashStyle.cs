/*
 * Names four serializable flash styles with fixed values zero through three.
 */
using System;
using UnityEngine;

[Serializable]
public enum FlashStyle
{
	Grow = 0,
	Bounce = 1,
	Blink = 2,
	Wiggle = 3
}
