// The player's stand-in scenes: the shortest code that builds each level's objects (no art, no engine scene files).
using UnityEngine;

public static partial class Scenes
{
	public static readonly string[] LevelNames = {
		"Splash", "AmethystMtn", "SloughCreek", "SloughCreekSnow", "GUI samples",
		"Tree shadow tiles", "Network tester", "AmethystMtn_terrain_work", "SloughCreek_terrain_work", "SloughCreekSnow_terrain_work",
		"CattleRanch"
	};
	public static readonly string[] TerrainWorkBuild = { "AmethystMtn_terrain_work", "SloughCreek_terrain_work", "SloughCreekSnow_terrain_work" };

	// Called by the engine inside its building block; returns whether the level has a scene.
	public static bool Build(int index, string name)
	{
		switch (name)
		{
			case "Splash": Menu(); return true;
			case "GUI samples": GuiSamples(); return true;
			case "Tree shadow tiles": TileRenderer(); return true;
			case "Network tester": NatTester(); return true;
			case "AmethystMtn_terrain_work": case "SloughCreek_terrain_work": case "SloughCreekSnow_terrain_work": TerrainWork(); return true;
			case "AmethystMtn": case "SloughCreek": case "SloughCreekSnow": Map(); return true;
			case "CattleRanch": Ranch(); return true;
			default: return index >= 0 && index < LevelNames.Length;
		}
	}

	// A text shipped with the game (src/Data, copied beside the player) as a TextAsset.
	public static TextAsset Data(string file)
	{
		TextAsset asset = new TextAsset(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", file)));
		asset.name = System.IO.Path.GetFileNameWithoutExtension(file);
		return asset;
	}

	// A content table of src/Data: blocks parted by a blank line; index, heading, button ("-": none), body lines.
	public static DialogContent[] Table(string file)
	{
		DialogContent[] table = new DialogContent[20];
		foreach (string block in Data(file).text.Replace("\r", "").Split(new string[] { "\n\n" }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] lines = block.Trim('\n').Split('\n');
			DialogContent content = new DialogContent();
			content.headingText = lines[1];
			content.buttonText = lines[2] == "-" ? "" : lines[2];
			content.bodyText = new TextAsset(string.Join("\n", lines, 3, lines.Length - 3));
			table[int.Parse(lines[0])] = content;
		}
		return table;
	}

	// The popups object with its dialog, alert and tutorial tables.
	public static QuestAlert Alerts(GUISkin skin)
	{
		QuestAlert alert = (QuestAlert)new GameObject("QuestAlert").AddComponent(typeof(QuestAlert));
		alert.guiSkin = skin;
		alert.icon = new Texture2D(1, 1);
		alert.dialogs = Table("dialogs.txt");
		alert.alerts = Table("alerts.txt");
		alert.tutorials = Table("tutorials.txt");
		return alert;
	}

	// The game's GUI skin: the style names the code asks for, customStyles up to index 28, blank art.
	public static GUISkin Skin()
	{
		GUISkin skin = new GUISkin();
		skin.name = "Game Skin";
		// CustomizeWolfWindow samples the gray and tint ramps from customStyles[1] and [8].
		string[] names = { "button_flex", "grayramp_horizontalslider", "label_centered_yellow", "label_centered_small",
			"button_disabled", "centered_label", "button_selected", "small_text", "tintramp_horizontalslider",
			"small_text_hilite", "title", "frame", "blank_bg", "plain_box", "xp_box", "chat_text_transcript", "chat_text_field",
			"pelt_icon", "ramp_horizontalsliderthumb", "textfield_small", "player_name", "map_marker", "heart", "keyboard_legend" };
		skin.customStyles = new GUIStyle[29];
		for (int i = 0; i < skin.customStyles.Length; i++)
		{
			skin.customStyles[i] = new GUIStyle(i < names.Length ? names[i] : "custom" + i);
			skin.customStyles[i].normal.background = new Texture2D(1, 1);
		}
		return skin;
	}

	// Level 0: the menu. Logo with the menu windows, the wolf customizer, the theme music, the rules,
	// the popups, the connection tester and the persistent network controller.
	static void Menu()
	{
		GUISkin skin = Skin();
		GameObject logo = new GameObject("Logo");
		logo.transform.position = new Vector3(0.5f, 0.5f, 0);
		logo.transform.localScale = Vector3.zero;
		GUITexture logoTexture = (GUITexture)logo.AddComponent(typeof(GUITexture));
		logoTexture.texture = new Texture2D(1, 1);
		logoTexture.pixelInset = new Rect(0, 0, 1024, 768);
		Splash splash = (Splash)logo.AddComponent(typeof(Splash));
		splash.guiSkin = skin;
		splash.publicVersionString = "2.5";
		splash.buildDate = "2009-06-01";
		splash.builtinBadWords = Data("badwords.txt");
		splash.skyboxes = new Material[] { new Material(), new Material() };
		((StartMultiplayerWindow)logo.AddComponent(typeof(StartMultiplayerWindow))).guiSkin = skin;
		((JoinMultiplayerWindow)logo.AddComponent(typeof(JoinMultiplayerWindow))).guiSkin = skin;
		// After the host and join windows, whose Start it would skip by disabling them first.
		logo.AddComponent(typeof(MultiplayerWindow));

		GameObject player = new GameObject("WolfPlayer");
		CustomizeWolfWindow customize = (CustomizeWolfWindow)player.AddComponent(typeof(CustomizeWolfWindow));
		customize.guiSkin = skin;
		customize.sizeIcons = new Texture2D[] { new Texture2D(1, 1), new Texture2D(1, 1) };
		GameObject wolf = new GameObject("Wolf");
		wolf.transform.parent = player.transform;
		wolf.AddComponent(typeof(SkinnedMeshRenderer));
		WolfPelts pelts = (WolfPelts)wolf.AddComponent(typeof(WolfPelts));
		pelts.peltTextures = new Texture2D[5];
		pelts.thumbnails = new Texture[5];
		for (int i = 0; i < 5; i++)
		{
			pelts.peltTextures[i] = new Texture2D(1, 1);
			pelts.thumbnails[i] = pelts.peltTextures[i];
			pelts.thumbnails[i].name = "pelt " + (i + 1);
		}

		new GameObject("Theme-Music").AddComponent(typeof(AudioSource));
		new GameObject("rules").AddComponent(typeof(RulesGUI));
		Alerts(skin);
		new GameObject("ServerConnectionTester").AddComponent(typeof(ServerConnectionTester));
		NetworkController network = (NetworkController)new GameObject("NetworkController").AddComponent(typeof(NetworkController));
		network.wolfGhost = WolfPrefab();
		network.wolfMate = MatePrefab();
		network.wolfPup = PupPrefab(network.wolfGhost);
		new GameObject("WantToSleepDialog").AddComponent(typeof(WantToSleepDialog));
		MultiplayerMenu(splash, skin);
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
