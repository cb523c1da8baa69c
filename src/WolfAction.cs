using System;
using UnityEngine;

[Serializable]
public enum WolfAction
{
	/// <summary>
	/// Serialized by number, so new actions must be appended after Regurgitate, never inserted.
	/// </summary>
	Idle = 0,
	Trot = 1,
	Stalk = 2,
	Gallop = 3,
	Leap = 4,
	Bite = 5,
	Howl = 6,
	Urinate = 7,
	GallopBite = 8,
	GallopLeap = 9,
	Eat = 10,
	ExtendedIdle = 11,
	TurnInPlace = 12,
	Backwards = 13,
	Bow = 14,
	WagTail = 15,
	Pickup = 16,
	Regurgitate = 17
}
