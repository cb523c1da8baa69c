// The player's stand-in scenes of the developer tools: the tree-shadow tile renderer, the NAT tester, the terrain work
// scenes with the time-of-day, landscape-quality and framerate demos and the Game Settings window; the editor's teleport points in the maps.
using UnityEngine;

public static partial class Scenes
{
	// A 2 km terrain and the camera that the tile renderer moves over it.
	static void TileRenderer()
	{
		Add<Terrain>("Terrain").terrainData.size = new Vector3(2000, 600, 2000);
		Add<Camera>("The Camera").transform.position = new Vector3(0, 1000, 0);
		new GameObject("Tile Renderer").AddComponent(typeof(cs));
	}

	static void NatTester()
	{
		Add<NetworkTester>("Network Tester").doConnectionTester = true;
	}

	// A location's terrain seen from a camera, its environment, and the demos switched on.
	static void TerrainWork()
	{
		Add<Terrain>("Terrain");
		Add<Camera>("Main Camera").tag = "MainCamera";
		Landscape();
		// Where the rain's WeatherHelper puts a WeatherManager, one that leaves the weather to the demo.
		new GameObject("NetworkController");
		Presets(new AssemblyUnityScript.QualityMenu());
		GUISkin skin = Skin();
		// The standalone Game Settings window (Escape), acting on the terrain and the sun.
		AssemblyUnityScript.QualityMenuSimple settings = Add<AssemblyUnityScript.QualityMenuSimple>("Game Settings");
		settings.guiSkin = skin;
		settings.sunLight = GameObject.Find("Sun");
		GameObject demos = new GameObject("Demos");
		TimeOfDayDemo time = (TimeOfDayDemo)demos.AddComponent(typeof(TimeOfDayDemo));
		time.guiSkin = skin;
		LandscapeQualityDemo quality = (LandscapeQualityDemo)demos.AddComponent(typeof(LandscapeQualityDemo));
		quality.guiSkin = skin;
		AveragedFPS fps = (AveragedFPS)demos.AddComponent(typeof(AveragedFPS));
		fps.guiSkin = skin;
		fps.includeFixedDeltaTime = true;
		((SwitchOn)demos.AddComponent(typeof(SwitchOn))).demos = new Behaviour[] { time, quality };
	}

	// Jump in the editor takes the wolf from one point to the next.
	static void TeleportPoints()
	{
		Teleports teleports = Add<Teleports>("Teleports");
		teleports.teleports = new Transform[] { Child(teleports.gameObject, "Den").transform, Child(teleports.gameObject, "Meadow").transform };
		teleports.teleports[0].position = new Vector3(300, 0, 400);
		teleports.teleports[1].position = new Vector3(700, 0, 450);
	}
}

// Ticks on the demos that switch themselves off on waking, as their developer does in the editor.
public class SwitchOn : MonoBehaviour
{
	public Behaviour[] demos;

	void Start()
	{
		foreach (Behaviour b in demos) b.enabled = true;
	}
}
