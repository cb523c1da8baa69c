// The player's stand-in scenes: the maps' in-game windows (options, settings, credits, stats, compass, world map).
using UnityEngine;
using AssemblyUnityScript;

public static partial class Scenes
{
	static void Windows(GUISkin skin, GameObject options)
	{
		QualityMenu settings = (QualityMenu)options.AddComponent(typeof(QualityMenu));
		settings.guiSkin = skin;
		CreditsWindow credits = (CreditsWindow)options.AddComponent(typeof(CreditsWindow));
		credits.guiSkin = skin;
		credits.creditRoll = Data("credits.txt");
		((StatsWindow)options.AddComponent(typeof(StatsWindow))).guiSkin = skin;
		((QuitWindow)options.AddComponent(typeof(QuitWindow))).guiSkin = skin;
		((AveragedFPS)options.AddComponent(typeof(AveragedFPS))).guiSkin = skin;
		GameObject music = new GameObject("Music");
		music.AddComponent(typeof(AudioSource));
		music.AddComponent(typeof(MusicFSM));
		Landscape(settings);

		// The world map's legend: the player's marker, the pack pair shown once mated, then the map's fixed missions.
		WorldMap map = (WorldMap)Object.FindObjectOfType(typeof(WorldMap));
		map.legendStrings = new string[] { "Wolf", "Pack Pair", "Elk Hunt", "Territory Challenge" };
		map.legendColors = new Material[4];
		map.markerTextures = new Texture[4];
		map.markerIcons = new Texture[4];
		for (int i = 0; i < 4; i++)
		{
			map.legendColors[i] = new Material();
			map.markerTextures[i] = map.markerIcons[i] = new Texture2D(1, 1);
		}
		map.colorsNoAlpha = new Color[4];
		map.locatorMapTexture = map.distanceTexture = new Texture2D(1, 1);
	}

	// The settings window works on the environment's graphics detection, weather and landscape quality; a map whose World()
	// brings none gets plain ones, the quality presets taken from the window's own per-level tables.
	static void Landscape(QualityMenu q)
	{
		if (!Object.FindObjectOfType(typeof(DetermineSlowGraphicsCards)))
			Add<DetermineSlowGraphicsCards>("Graphics Detection").shaderDetectFragmentPrograms = new Shader();
		if (!Object.FindObjectOfType(typeof(WeatherHelper)))
		{
			WeatherHelper weather = Add<WeatherHelper>("Precipitation");
			weather.emitters = new ParticleEmitter[0];
			weather.renderers = new ParticleRenderer[0];
		}
		if (Object.FindObjectOfType(typeof(LandscapeQualityManager))) return;
		LandscapeQualityManager lqm = Add<LandscapeQualityManager>("Landscape Quality");
		lqm.sunLite = Add<Light>("Sun");
		new GameObject("Water Features");
		LandscapeQuality[] levels = new LandscapeQuality[6];
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i] = new LandscapeQuality();
			levels[i].drawDistance = q.drawDistances[i];
			levels[i].treeDrawDistance = q.treeDrawDistances[i];
			levels[i].pixelError = q.pixelErrors[i];
			levels[i].fogLevel = q.fogLevels[i];
			levels[i].maxTreeCount = q.maxTreeCounts[i];
			levels[i].waterMode = q.waterModes[i];
		}
		LandscapeQualitySettings s = lqm.landscapeQualities = new LandscapeQualitySettings();
		s.fastest = levels[0]; s.fast = levels[1]; s.simple = levels[2]; s.good = levels[3]; s.beautiful = levels[4]; s.fantastic = levels[5];
	}
}
