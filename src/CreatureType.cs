using System;
using UnityEngine;

[Serializable]
public enum CreatureType
{
	/// <summary>
	/// Serialized by number; append new types at the end. Moose is the elk-hunt trigger's name for Elk.
	/// </summary>
	Elk = 0,
	Hare = 1,
	Coyote = 2,
	Wolf = 3,
	Grizzly = 4,
	Pup = 5,
	Cattle = 6,
	Moose = Elk
}
