// The player's stand-in scenes: the maps' environment (scents, time of day, weather, water, landscape quality).
using UnityEngine;

public static partial class Scenes
{
	static void World(GUISkin skin)
	{
	}
}
