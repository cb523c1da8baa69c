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

		Presets(settings);

		// The world map's title and legend: the player's marker, the pack pair shown once mated, then the map's fixed missions.
		WorldMap map = (WorldMap)Object.FindObjectOfType(typeof(WorldMap));
		map.legendStrings = new string[] { "Wolf", "Pack Pair", "Elk Hunt", "Territory Challenge" };
		if (Application.loadedLevel != 1)
		{
			map.mapTitle = "Slough\nCreek";
			map.legendStrings = new string[] { "Wolf", "Pack Pair", "Elk Hunt", "Territory Challenge", "Den Defense", "Rendezvous", "Cattle Ranch" };
		}
		int n = map.legendStrings.Length;
		map.legendColors = new Material[n];
		map.markerTextures = new Texture[n];
		map.markerIcons = new Texture[n];
		for (int i = 0; i < n; i++)
		{
			map.legendColors[i] = new Material();
			map.markerTextures[i] = map.markerIcons[i] = new Texture2D(1, 1);
		}
		map.colorsNoAlpha = new Color[n];
		map.locatorMapTexture = map.distanceTexture = new Texture2D(1, 1);
	}

	// The landscape quality presets from the settings window's own per-level tables; shadows from Good up.
	static void Presets(QualityMenu settings)
	{
		LandscapeQualityManager lqm = (LandscapeQualityManager)Object.FindObjectOfType(typeof(LandscapeQualityManager));
		LandscapeQuality[] levels = new LandscapeQuality[6];
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i] = new LandscapeQuality();
			levels[i].drawDistance = settings.drawDistances[i];
			levels[i].treeDrawDistance = settings.treeDrawDistances[i];
			levels[i].splatDrawDistance = settings.splatDrawDistances[i];
			levels[i].detailDrawDistance = settings.detailDrawDistances[i];
			levels[i].pixelError = settings.pixelErrors[i];
			levels[i].fogLevel = settings.fogLevels[i];
			levels[i].maxTreeCount = settings.maxTreeCounts[i];
			levels[i].waterMode = settings.waterModes[i];
			levels[i].shadowType = i >= 3 ? LightShadows.Soft : LightShadows.None;
		}
		LandscapeQualitySettings presets = lqm.landscapeQualities = new LandscapeQualitySettings();
		presets.fastest = levels[0]; presets.fast = levels[1]; presets.simple = levels[2];
		presets.good = levels[3]; presets.beautiful = levels[4]; presets.fantastic = levels[5];
	}
}
