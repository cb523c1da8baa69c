// The player's stand-in scenes: the maps' environment (scents, time of day, weather, water, landscape quality).
using UnityEngine;

public static partial class Scenes
{
	static void World(GUISkin skin)
	{
		TimeOfDayManager tod = Add<TimeOfDayManager>("Time Of Day");
		tod.dayTimes = new TimesOfDay();
		tod.dayTimes.dawn = new TimeOfDay();
		tod.dayTimes.afternoon = new TimeOfDay();
		tod.dayTimes.dusk = new TimeOfDay();
		tod.dayTimes.midnight = new TimeOfDay();
		tod.sunLite = Add<Light>("Sun");
	}
}
