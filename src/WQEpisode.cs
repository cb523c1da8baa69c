using System;
using UnityEngine;

[Serializable]
public enum WQEpisode
{
	/// <summary>
	/// Stored in saves, and each value is also the build index of the episode's scene.
	/// </summary>
	WE_1 = 1,
	WE_2 = 2
}
