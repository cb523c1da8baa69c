using System;
using UnityEngine;

[Serializable]
public enum Sex
{
	/// <summary>
	/// Serialized and kept in the "Wolf Sex" pref by number.
	/// </summary>
	Male = 0,
	Female = 1
}
