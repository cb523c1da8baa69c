// The player's stand-in scenes of the three maps (levels 1-3): what the level start looks up, and the player wolf's prefab.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static T Add<T>(string name) where T : Component
	{
		return (T)new GameObject(name).AddComponent(typeof(T));
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	// A trigger box on the object.
	static BoxCollider Zone(GameObject go, Vector3 size)
	{
		BoxCollider box = (BoxCollider)go.AddComponent(typeof(BoxCollider));
		box.isTrigger = true;
		box.size = size;
		return box;
	}

	static GUITexture Hud(string name)
	{
		GUITexture t = Add<GUITexture>(name);
		t.texture = new Texture2D(1, 1);
		return t;
	}

	// A map: terrain, spawn point, flyby start, camera rig and cameras, HUD, missions, popups, options with the help windows.
	static void Map()
	{
		GUISkin skin = Skin();
		// Flat around the spawn, rising northwards from z 500; the outer fence on the terrain's edges.
		Terrain terrain = Add<Terrain>("Terrain");
		// Calling SetHeights straight away relies on this stub giving an added Terrain a
		// terrainData. In Unity, a Terrain added with AddComponent has no terrainData until one is
		// assigned, so this line would throw there.
		terrain.terrainData.SetHeights(0, 0, new float[,] { { 0, 0, 0 }, { 0, 0, 0 }, { 0.02f, 0.02f, 0.02f } });
		GameObject fence = new GameObject("Outer fence 2k");
		string[] sides = { "Back", "Front", "Left", "Right" };
		Vector3[] at = { new Vector3(500, 0, 0), new Vector3(500, 0, 1000), new Vector3(0, 0, 500), new Vector3(1000, 0, 500) };
		for (int i = 0; i < 4; i++) Child(fence, sides[i]).transform.position = at[i];
		new GameObject("WolfPlayerSpawn").transform.position = new Vector3(500, 0, 500);
		new GameObject("Cam Start Pos").transform.position = new Vector3(300, 60, 300);

		LevelData level = Add<LevelData>("LevelData");
		level.cameras = new GameObject("Cameras").transform;
		Camera main = (Camera)Child(level.cameras.gameObject, "Main Camera").AddComponent(typeof(Camera));
		main.tag = "MainCamera";
		string[] cams = { "UI Camera", "Scent Camera", "Scent Plume Camera", "Minimap Camera" };
		foreach (string name in cams) Add<Camera>(name);

		Add<MissionFSM>("MissionManager");
		Add<Missions>("Missions");
		Alerts(skin).gameObject.name = "QuestDialogs";
		Add<Ep2MissionDialog>("Ep2MissionDialog");
		Add<Cursor3D>("Cursor3D");
		Add<Cursor2D>("Cursor2D").cursor = Hud("Cursor");
		Add<TogglePlayerName>("TogglePlayerName");
		WorldMap map = Add<WorldMap>("WorldMap");
		map.guiSkin = skin;
		map.legendColors = new Material[0];
		map.colorsNoAlpha = new Color[0];
		Add<Camera>("Map Camera");
		Add<RaycastForScents>("RaycastForScents").guiSkin = skin;
		Add<PopupInfo>("PopupInfo").skin = skin;
		Add<HelpHint>("HelpHint").guiSkin = skin;

		GameObject displays = new GameObject("Wolf Displays");
		displays.AddComponent(typeof(GUIText));
		WolfMeters meters = (WolfMeters)displays.AddComponent(typeof(WolfMeters));
		meters.healthTex = new Texture2D[10];
		meters.energyTex = new Texture2D[10];
		meters.packTex = new Texture2D[10];
		meters.territoryTex = new Texture2D[10];
		meters.healthMeter = Hud("Health Meter");
		meters.energyMeter = Hud("Energy Meter");
		meters.packMeter = Hud("Pack Meter");
		meters.territoryMeter = Hud("Territory Meter");
		meters.pupStatusTex = new GUITexture[0];
		meters.expDisplay = Add<GUIText>("Experience");
		Hud("wolfMateStatus");
		Hud("wolfMateStatusBG");
		Hud("wolfMeterBG");
		GameObject prey = new GameObject("Prey Data");
		prey.AddComponent(typeof(GUIObject));
		PreyData preyData = (PreyData)prey.AddComponent(typeof(PreyData));
		preyData.nameText = (GUIText)Child(prey, "Prey Name").AddComponent(typeof(GUIText));
		preyData.lifeMeter = (GUITexture)Child(prey, "Prey Life Meter").AddComponent(typeof(GUITexture));
		preyData.lifeMeter.texture = new Texture2D(1, 1);
		preyData.lifeMeter.pixelInset = new Rect(0, 0, 100, 8);
		preyData.currentTargetArrow = Hud("Current Target Arrow").gameObject;

		CompassController compass = Add<CompassController>("CompassUnit");
		compass.compassOverlay = Hud("Compass Overlay");
		compass.iconBG = Hud("Compass Icon BG");
		compass.activeMissionIcon = Hud("Active Mission Icon");
		compass.compassCam = Add<Camera>("Compass Camera");
		compass.mateLocatorCam = Add<Camera>("Mate Locator Camera");
		compass.iconTextures = new Texture2D[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		compass.mateIconPrefab = new GameObject("Mate Icon");
		Engine.MakePrefab(compass.mateIconPrefab);
		compass.compassLight = new GameObject("Compass Light");
		compass.mateLocLight = new GameObject("Mate Locator Light");
		Add<CompassRotate>("Compass Rotate");

		GameObject options = new GameObject("Options");
		((OptionsMenu)options.AddComponent(typeof(OptionsMenu))).guiSkin = skin;
		KeyboardLegendWindow legend = (KeyboardLegendWindow)options.AddComponent(typeof(KeyboardLegendWindow));
		legend.guiSkin = skin;
		legend.imageWidth = 800;
		legend.imageHeight = 400;
		HelpWindow help = (HelpWindow)options.AddComponent(typeof(HelpWindow));
		help.guiSkin = skin;
		help.creditRoll = Data("help.txt");
		options.AddComponent(typeof(UIKeyListener));
		World(skin);
		Wildlife(skin);
		Windows(skin, options);
		TeleportPoints();
		MultiplayerMap(skin);
		Strangers(skin);
		if (Application.loadedLevel != 1) {
			Episode2(skin);
			Pups(skin);
		}
	}

	// The player wolf as NetworkController.wolfGhost holds it: the walker, camera and body parts with the children the code finds by name.
	public static GameObject WolfPrefab()
	{
		GameObject wolf = new GameObject("WolfPlayer");
		wolf.tag = "Player";
		wolf.AddComponent(typeof(CapsuleCollider));
		System.Type[] parts = { typeof(Physiology), typeof(WolfFSM), typeof(Boid), typeof(PlayerControlState), typeof(GaitController),
			typeof(PlayerNameDisplay), typeof(WolfWalker), typeof(WolfCamera), typeof(PlayerRest), typeof(AudioSource), typeof(NetworkView), typeof(DeadState) };
		foreach (System.Type t in parts) wolf.AddComponent(t);
		Physiology phys = (Physiology)wolf.GetComponent(typeof(Physiology));
		phys.CreatureType = CreatureType.Wolf;
		phys.strength = 5;
		phys.energyRecoveryRate = 1;
		WolfWalker walker = (WolfWalker)wolf.GetComponent(typeof(WolfWalker));
		walker.howlSound = Clip("howl");
		walker.bowWhineSound = Clip("bow whine");
		walker.fallSound = Clip("fall");
		// Where the camera watches the wolf die from.
		GameObject observer = Child(wolf, "Death Camera");
		observer.transform.localPosition = new Vector3(0, 6, -10);
		walker.deathCameraDestination = observer.transform;
		Transform head = wolf.transform;
		string[] bones = { "Wolf_lobone", "root", "spine1", "spine3", "chest", "neck1", "neck2", "head" };
		foreach (string bone in bones) head = Child(head.gameObject, bone).transform;
		((WolfWalker)wolf.GetComponent(typeof(WolfWalker))).nose = head;
		WolfPelts pelts = (WolfPelts)wolf.AddComponent(typeof(WolfPelts));
		pelts.peltTextures = new Texture2D[5];
		for (int i = 0; i < 5; i++) pelts.peltTextures[i] = new Texture2D(1, 1);
		GameObject[] models = { Child(wolf, "Wolf"), wolf.transform.Find("Wolf_lobone").gameObject };
		foreach (GameObject model in models)
		{
			model.AddComponent(typeof(SkinnedMeshRenderer));
			model.AddComponent(typeof(Animation));
		}
		Child(wolf, "WolfBite").AddComponent(typeof(AudioSource));
		GameObject marker = Child(wolf, "MapMarker");
		Child(marker, "pack");
		Child(marker, "player");
		Child(wolf, "CameraTarget");
		Child(wolf, "CompassDirection");
		Child(wolf, "POV");
		PreyDetector(wolf);
		WolfCamera camera = (WolfCamera)wolf.GetComponent(typeof(WolfCamera));
		camera.cameraTarget = wolf.transform.Find("CameraTarget");
		camera.POV = wolf.transform.Find("POV");
		((PlayerNameDisplay)wolf.GetComponent(typeof(PlayerNameDisplay))).guiSkin = Skin();
		Engine.MakePrefab(wolf);
		return wolf;
	}
}
