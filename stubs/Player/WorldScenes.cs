// The player's stand-in scenes: the maps' environment (scents, time of day, weather, water, landscape quality).
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static void World(GUISkin skin)
	{
		// The scent cameras ride in the camera rig; the scents hang under " Scent Controller".
		Transform rig = GameObject.Find("Cameras").transform;
		string[] scentCams = { "Scent Camera", "Scent Plume Camera" };
		foreach (string name in scentCams)
		{
			GameObject.Find(name).transform.parent = rig;
			GameObject.Find(name).transform.localPosition = Vector3.zero;
		}
		Add<ScentController>(" Scent Controller");
		Landscape();
	}

	// The maps' environment without the scents (also the terrain work scenes'): needs "Terrain" and the main camera.
	static void Landscape()
	{
		// Graphics detection before everything that asks isSlow(); the full terrain and its reduced twin.
		Add<DetermineSlowGraphicsCards>("Graphics Detection").shaderDetectFragmentPrograms = new Shader();
		GameObject sun = new GameObject("Sun");
		Light sunLight = (Light)sun.AddComponent(typeof(Light));
		LandscapeManager landscape = Add<LandscapeManager>("LandscapeManager");
		landscape.fullTerrain = (Terrain)GameObject.Find("Terrain").GetComponent(typeof(Terrain));
		landscape.reducedTerrain = Add<Terrain>("Terrain Reduced");
		landscape.sunLight = sun;
		LandscapeQualityManager quality = Add<LandscapeQualityManager>("LandscapeQualityManager");
		quality.sunLite = sunLight;
		// Time of day: the sun, the four times, colour correction on the main camera, one lightmap slot.
		TimeOfDayManager time = Add<TimeOfDayManager>("TimeOfDayManager");
		time.gameObject.AddComponent(typeof(AudioSource));
		// The cattle ranch lies in Slough Creek.
		time.levelLocation = (Location)System.Enum.Parse(typeof(Location), Application.loadedLevelName.Replace("_terrain_work", "").Replace("CattleRanch", "SloughCreek"));
		time.sun = sun.transform;
		time.sunLite = sunLight;
		time.dayTimes = new TimesOfDay();
		time.dayTimes.dawn = Daytime(90, 10, new Color(1f, 0.7f, 0.5f, 1f));
		time.dayTimes.afternoon = Daytime(200, 50, Color.white);
		time.dayTimes.dusk = Daytime(270, 10, new Color(1f, 0.5f, 0.3f, 1f));
		time.dayTimes.midnight = Daytime(0, 40, new Color(0.2f, 0.2f, 0.4f, 1f));
		ColorCorrectionCurves correction = (ColorCorrectionCurves)Camera.main.gameObject.AddComponent(typeof(ColorCorrectionCurves));
		correction.redChannel = correction.greenChannel = correction.blueChannel = correction.zCurve = Curve(1f);
		correction.depthRedChannel = correction.depthGreenChannel = correction.depthBlueChannel = Curve(1f);
		LightmapSettings.lightmaps = new LightmapData[] { new LightmapData() };

		// Rain that follows the camera, with its splashes; the weather is decided on the lasting NetworkController.
		GameObject network = GameObject.Find("NetworkController");
		if (network && !network.GetComponent(typeof(WeatherManager)))
		{
			WeatherManager sky = (WeatherManager)network.AddComponent(typeof(WeatherManager));
			sky.checkInterval = 60;
			sky.rainChance = 0.5f;
		}
		GameObject precipitation = new GameObject("Precipitation");
		GameObject rain = Child(precipitation, "FX_Rain");
		Child(precipitation, "FX_Spit");
		precipitation.AddComponent(typeof(AudioSource));
		WeatherHelper weather = (WeatherHelper)precipitation.AddComponent(typeof(WeatherHelper));
		weather.emitters = new ParticleEmitter[] { (ParticleEmitter)rain.AddComponent(typeof(ParticleEmitter)) };
		weather.renderers = new ParticleRenderer[] { (ParticleRenderer)rain.AddComponent(typeof(ParticleRenderer)) };

		// Water: the manager with its materials, a creek at the spawn point, the replacement water.
		GameObject features = new GameObject("Water Features");
		WaterManager water = (WaterManager)features.AddComponent(typeof(WaterManager));
		string[] materials = { "fancyWater", "fancyWaterFast", "fancyWaterSimple", "fancyWaterSimpleFast", "flatWater", "flatWaterFast" };
		foreach (string name in materials)
		{
			Material m = new Material();
			m.name = name;
			typeof(WaterManager).GetField(name).SetValue(water, m);
		}
		GameObject creek = Area("Creek", new Vector3(500, 0, 505), new Vector3(30, 4, 20));
		creek.AddComponent(typeof(Renderer));
		creek.AddComponent(typeof(Water));
		creek.AddComponent(typeof(AudioSource));
		creek.AddComponent(typeof(WaterAreaTrigger));
		ReplaceWaterController replace = Add<ReplaceWaterController>("Replace Water");
		replace.stillWater = new GameObject("Still Water");
		replace.flowingWater = new GameObject("Flowing Water");
		Engine.MakePrefab(replace.stillWater);
		Engine.MakePrefab(replace.flowingWater);

		// Fallen logs and a beaver dam drawn only while the wolf is among them.
		GameObject logs = Area("Fallen Logs", new Vector3(495, 0, 500), new Vector3(20, 4, 20));
		logs.AddComponent(typeof(ObjectRenderTrigger));
		Child(logs, "Log").AddComponent(typeof(Renderer));
		Child(logs, "Log Pile").AddComponent(typeof(Renderer));
		Area("Beaver Dam", new Vector3(600, 0, 600), new Vector3(10, 4, 10)).AddComponent(typeof(Renderer));
		((LogAreaTrigger)GameObject.Find("Beaver Dam").AddComponent(typeof(LogAreaTrigger))).groups = new GameObject[0];
	}

	// A trigger box.
	static GameObject Area(string name, Vector3 position, Vector3 size)
	{
		GameObject area = new GameObject(name);
		area.transform.position = position;
		Zone(area, size);
		return area;
	}

	// A colour correction curve from 0 to top.
	static AnimationCurve Curve(float top)
	{
		return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, top));
	}

	// One time of day: the sun where it stands and its light; in weather the light is halved, greyer and its shadows faint.
	static TimeOfDay Daytime(float heading, float elevation, Color light)
	{
		TimeOfDay t = new TimeOfDay();
		t.sunHeading = heading;
		t.sunElevation = elevation;
		t.sunColor = light;
		t.sunIntensity = 0.5f;
		t.sunShadowStrength = 1;
		t.ambientColor = Color.Lerp(Color.black, light, 0.4f);
		t.globalFogColor = Color.Lerp(Color.black, light, 0.8f);
		t.sunColorWeather = Color.Lerp(light, Color.gray, 0.5f);
		t.sunIntensityWeather = 0.25f;
		t.sunShadowStrengthWeather = 0.2f;
		t.ambientColorWeather = Color.Lerp(Color.black, t.sunColorWeather, 0.4f);
		t.weatherColorCorrex = new ColorCorrectionCurvesSave();
		t.weatherColorCorrex.redChannel = t.weatherColorCorrex.greenChannel = t.weatherColorCorrex.blueChannel = Curve(0.8f);
		t.weatherColorCorrex.zCurve = t.weatherColorCorrex.depthRedChannel = Curve(1f);
		t.weatherColorCorrex.depthGreenChannel = t.weatherColorCorrex.depthBlueChannel = Curve(1f);
		return t;
	}
}
