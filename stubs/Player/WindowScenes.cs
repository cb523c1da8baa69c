// The player's stand-in scenes: the maps' in-game windows (options, settings, credits, stats, compass, world map).
using UnityEngine;

public static partial class Scenes
{
	static void Windows(GUISkin skin, GameObject options)
	{
	}
}
