// The player's stand-in scenes: the shortest code that builds each level's objects (no art, no engine scene files).
using UnityEngine;

public static class Scenes
{
	public static readonly string[] LevelNames = {
		"Splash", "AmethystMtn_terrain_work", "SloughCreek_terrain_work", "SloughCreekSnow_terrain_work", "GUI samples"
	};

	// Called by the engine inside its building block; returns whether the level has a scene.
	public static bool Build(int index, string name)
	{
		switch (name)
		{
			case "GUI samples": GuiSamples(); return true;
			default: return index >= 0 && index < LevelNames.Length;
		}
	}

	// The engine's GUI sample scripts on one object; Selector's toggles switch the others on.
	static void GuiSamples()
	{
		GameObject go = new GameObject("GUI samples");
		go.AddComponent(typeof(Renderer));
		Selector selector = (Selector)go.AddComponent(typeof(Selector));
		selector.title = "GUI samples";
		selector.instructions = "Switch a sample on or off";
		System.Type[] samples = { typeof(Layout), typeof(ScrollViews), typeof(Sliders), typeof(Buttons), typeof(Tooltips), typeof(TextFields) };
		foreach (System.Type t in samples)
			((MonoBehaviour)go.AddComponent(t)).enabled = false;
	}
}
