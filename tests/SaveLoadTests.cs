using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static PlayerRun;

// J38 save, J04 load and delete, the second map opened by an episode-1 save; the two save formats and the save lists.
public class SaveLoadTests
{
	const string Menu = "frames 3\nclick Single Player\n";

	// Made once for the tests below: a wolf that won its mate (PlayerRun.Mated) and saved the game as "Den" in the first map;
	// the run's output, data folder and save.
	static readonly System.Lazy<(string output, string data, string save)> MatedGame = new System.Lazy<(string, string, string)>(() =>
	{
		string data = PlayerRun.NewDataFolder();
		string output = PlayerRun.Run(PlayerRun.Mated + "click OK\nkey Options\nclick Pack Stats\nscreen\nclick Done\nclick Save Game\ntype Den\n"
			+ "key return\nobjects WolfMate(Clone)\n", null, data);
		return (output, data, File.ReadAllText(Path.Combine(data, "Saves", "Den.wolfquest")));
	});

	static string Place(string output, int at = 0)
	{
		int start = output.IndexOf("WolfPlayer(Clone) (", at);
		return output.Substring(start, output.IndexOf(')', start) - start);
	}

	// The stats window down to the time in game.
	static string Stats(string output)
	{
		int at = output.IndexOf("window #16");
		return output.Substring(at, output.IndexOf("label: 00:", at) - at);
	}

	// J38 then J04: a customised wolf that leapt and walked is saved under a name with a '/', walks on, and the in-game
	// load puts it back; a new start of the player loads it from the single-player window with its look, meters and stats.
	[Fact]
	public void SavedWolfComesBackInGameAndAfterARestart()
	{
		string data = PlayerRun.NewDataFolder();
		string play = Menu + "click New Game\ntype Luna\nclick Female\nslide 3 1\nkey return\nframes 10\nclick OK\nkey space\nframes 200\n"
			+ "click Close\nkey Leap\nframes 60\nhold Vertical 1 50\nframes 5\n";
		string stats = "key Options\nclick Pack Stats\nscreen\n";
		string saved = PlayerRun.Run(play + "key Options\nclick Save Game\nscreen\ntype Luna/den\nkey return\nobjects WolfPlayer(Clone)\n"
			+ "click Pack Stats\nscreen\nclick Done\nclick Resume Game\nhold Vertical 1 50\n" + "key Options\nclick Load Game\nscreen\nclick Luna_den\nkey return\nframes 10\n"
			+ "objects WolfPlayer(Clone)\n", null, data);
		Assert.Contains("window #1 \"Save Game\"\n  scrollview\n  field #1 (SaveText): \"\"", saved);
		Assert.True(File.Exists(Path.Combine(data, "Saves", "Luna_den.wolfquest")));
		string[] parts = saved.Split("> objects WolfPlayer(Clone)");
		Assert.Contains("window #1 \"Load Game\"\n  scrollview\n    button: Luna_den", parts[1]);
		Assert.Contains("Level was loaded: 1", parts[1]);
		Assert.Equal(Place(parts[1]), Place(parts[2]));

		string loaded = PlayerRun.Run(Menu + "click Amethyst Mountain\nscreen\nclick Load\nframes 10\nobjects WolfPlayer(Clone)\n"
			+ "click OK\nkey space\nframes 5\nclick Close\n" + stats, null, data);
		Assert.Contains("button: Luna_den", loaded);
		Assert.DoesNotContain("Exception", loaded);
		Assert.Equal(Place(parts[1]), Place(loaded));
		foreach (string field in new[] { "sex", "health", "staminaEnergyModifier", "gallopSpeed", "initialBiteDamage" })
			Assert.Equal(Field(parts[1], field), Field(loaded, field));
		// The energy as saved, and what a few frames since the load have brought back.
		System.Globalization.CultureInfo c = System.Globalization.CultureInfo.InvariantCulture;
		Assert.InRange(float.Parse(Field(loaded, "energy"), c) - float.Parse(Field(parts[1], "energy"), c), 0f, 0.2f);
		Assert.Equal("\"Luna\"", Field(loaded, "creatureName"));
		Assert.Equal(Stats(parts[1]), Stats(loaded));
	}

	// J04: Delete asks about the chosen save; No keeps it, Yes removes that file alone; Escape closes the list.
	[Fact]
	public void DeleteAsksThenRemovesTheChosenSaveOnly()
	{
		string data = Saves(PlayerRun.NewDataFolder(), "Alpha", "save=SaveGameFacade\n", "Beta", "save=SaveGameFacade\n");
		string[] screens = PlayerRun.Run(Menu + "click Amethyst Mountain\nclick Beta\nclick Delete\nscreen\nclick No\nscreen\n"
			+ "click Delete\nclick Yes\nscreen\nkey escape\nscreen\n", null, data).Split("> screen");
		Assert.Contains("window #786 \"This game will be removed\"", screens[1]);
		Assert.Contains("label: Do you want to remove the game 'Beta'", screens[1]);
		Assert.Contains("button: Alpha", screens[2]);
		Assert.Contains("button: Beta", screens[2]);
		Assert.DoesNotContain("window #786", screens[2]);
		Assert.Contains("button: Alpha", screens[3]);
		Assert.DoesNotContain("Beta", screens[3]);
		Assert.False(File.Exists(Path.Combine(data, "Saves", "Beta.wolfquest")));
		Assert.True(File.Exists(Path.Combine(data, "Saves", "Alpha.wolfquest")));
		Assert.DoesNotContain("window #1", screens[4]);
		Assert.Contains("button: Single Player", screens[4]);
	}

	// J04: with no save in the list Load and Delete do nothing, also in game after Slough Creek's list was looked at; once
	// the last save of the list is removed the choice moves to the one now last, whose removal is asked with Yes and No.
	[Fact]
	public void LoadWindowKeepsItsChoiceOnASave()
	{
		string empty = PlayerRun.Run(Menu + "click Amethyst Mountain\nclick Load\nclick Delete\nscreen\n");
		Assert.DoesNotContain("Exception", empty);
		Assert.DoesNotContain("window #786", empty);
		empty = PlayerRun.Run(Menu + "click Slough Creek\nkey escape\n" + PlayerRun.Flyby + "click Close\nkey Options\n"
			+ "click Load Game\nclick Load\nclick Delete\nscreen\n", null, Saves(PlayerRun.NewDataFolder(), "Two", "save=SaveGameFacade2\nsave.episode=WE_2\n"));
		Assert.DoesNotContain("Exception", empty);
		Assert.Contains("window #1 \"Load Game\"\n  scrollview\n  button: Cancel", empty);
		Assert.DoesNotContain("window #786", empty);
		string data = Saves(PlayerRun.NewDataFolder(), "Alpha", "save=SaveGameFacade\n", "Beta", "save=SaveGameFacade\n");
		string removed = PlayerRun.Run(Menu + "click Amethyst Mountain\nclick Beta\nclick Delete\nclick Yes\nclick Delete\nscreen\n", null, data);
		Assert.DoesNotContain("Exception", removed);
		Assert.Contains("label: Do you want to remove the game 'Alpha'\n  button: Yes\n  button: No", removed);
	}

	// J31, J04: the HUD shows the experience of the loaded save.
	[Fact]
	public void LoadedSaveShowsItsExperienceOnTheHud()
	{
		string data = Saves(PlayerRun.NewDataFolder(), "Pack", PlayerRun.Ep1Save + "save.pcData.experience=35\n");
		string output = PlayerRun.Run(Menu + "click Amethyst Mountain\nclick Load\nframes 10\nscreen\n", null, data);
		Assert.Contains("guitext Experience: 35", output);
	}

	// J38, J04, J23: the wolf that won a mate and saved in the first map is back after a restart of the player: the wolf, its
	// stats, its mate (name, health, following it), and the strangers met and dead (the game marks no stranger dead itself,
	// so the save gets Flint dead by hand); a second save holds them as the first did.
	[Fact]
	public void MatedWolfComesBackWithItsMateAndTheStrangersAfterARestart()
	{
		var (saved, data, save) = MatedGame.Value;
		string path = Path.Combine(data, "Saves", "Den.wolfquest");
		File.WriteAllText(path, save.Replace("name=Flint\nsave.strangerWolves.2.isAlive=True", "name=Flint\nsave.strangerWolves.2.isAlive=False"));
		string loaded = PlayerRun.Run(PlayerRun.LoadSave + "frames 5\nclick Close\n"
			+ "hold Vertical 1 100\nobjects WolfMate(Clone)\nobjects WolfPlayer(Clone)\nkey Options\nclick Pack Stats\nscreen\nclick Done\n"
			+ "click Save Game\ntype Later\nkey return\n", null, data);
		Assert.DoesNotContain("Exception", loaded);
		Assert.Contains("Loaded mate: Luna", loaded);
		string mate = loaded.Split("> objects WolfMate(Clone)")[1], player = loaded.Split("> objects WolfPlayer(Clone)")[1];
		Assert.Equal("<WolfPlayer(Clone)>", Field(mate, "Mate"));
		Assert.Equal("<WolfMate(Clone)>", Field(player, "Mate"));
		Assert.Contains("WolfMate(Clone) (500.0, 0.0, 498.2)", mate);
		Assert.Contains("WolfPlayer(Clone) (500.0, 0.1, 502.2)", player);
		Assert.Equal(Stats(saved), Stats(loaded));
		Assert.Contains("label: Mate\n  label: Name\n  label: Health\n  field #1: \"Luna\"\n  label: 100", loaded);
		// All else as the first save had it: the wolf, its mate's name, health, energy and pelt, the strangers met and dead.
		string den = File.ReadAllText(path), kept = @".*(location|rotation|timeInGame).*\n";
		Assert.Contains("isAlive=False", den);
		Assert.Equal(Regex.Replace(den, kept, ""), Regex.Replace(File.ReadAllText(Path.Combine(data, "Saves", "Later.wolfquest")), kept, ""));
	}

	// J02/J04/J38: the mated episode-1 save opens Slough Creek, whose list holds only such saves; it loads into the second
	// map with the wolf, its stats and its mate and turns the tutorials back on. Saved there it is an episode-2 save, and
	// loading that brings the wolf and the mate back where they were. A save that cannot be written (a folder holds its
	// name) leaves the save window open.
	[Fact]
	public void MatedSaveGoesOnInTheSecondMapAndSavesThereAsEpisodeTwo()
	{
		string data = Saves(PlayerRun.NewDataFolder(), "Den", MatedGame.Value.save, "Alone", "save=SaveGameFacade\n");
		Directory.CreateDirectory(Path.Combine(data, "Saves", "Dir.wolfquest"));
		string output = PlayerRun.Run(Menu + "screen\nclick Slough Creek\nscreen\nclick Load\nframes 10\nobjects WolfPlayer(Clone)\n"
			+ "click OK\nkey space\nframes 5\nclick OK\nclick Done\nkey Options\nclick Pack Stats\nscreen\nclick Done\nclick Resume Game\nhold Vertical 1 100\n"
			+ "objects WolfPlayer(Clone)\nkey Options\nclick Save Game\ntype Dir\nkey return\nframes 1\nscreen\nclick Cancel\n"
			+ "click Save Game\ntype Two\nkey return\nclick Load Game\nscreen\nclick Two\nclick Load\n"
			+ "frames 10\nobjects WolfMate(Clone)\nobjects WolfPlayer(Clone)\n", null, data);
		string[] screens = output.Split("> screen");
		Assert.Contains("window #1 \"Save Game\"", screens[4]);
		Assert.Contains("field #1 (SaveText): \"Dir\"", screens[4]);
		int failed = output.IndexOf("> type Dir");
		Assert.DoesNotContain("Exception in OptionsMenu", output.Remove(failed, output.IndexOf("> frames 1", failed) - failed));
		Assert.DoesNotContain("(You must complete Amethyst Mountain", screens[1]);
		Assert.Contains("button: Slough Creek\n", screens[1]);
		Assert.Contains("button: Den", screens[2]);
		Assert.DoesNotContain("Alone", screens[2]);
		Assert.Contains("Level was loaded: 2", screens[2]);
		Assert.Equal("\"Grey\"", Field(screens[2], "creatureName"));
		Assert.Equal(Stats(MatedGame.Value.output), Stats(screens[3]));
		Assert.Contains("Show Tutorials", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		string two = File.ReadAllText(Path.Combine(data, "Saves", "Two.wolfquest"));
		Assert.StartsWith("save=SaveGameFacade2\nsave.episode=WE_2\n", two);
		Assert.Contains("save.pcData.mate.wolf.name=Luna\n", two);
		Assert.Contains("button: Den", screens[5]);
		Assert.Contains("button: Two", screens[5]);
		string[] players = output.Split("> objects WolfPlayer(Clone)");
		string mate = output.Substring(output.LastIndexOf("> objects WolfMate(Clone)"));
		Assert.Contains("Load ep2 Two.wolfquest", players[2]);
		Assert.Equal(Place(players[2]), Place(players[3]));
		Assert.Contains(Place(players[2]).Replace("WolfPlayer", "WolfMate"), mate);
		Assert.Equal("\"Luna\"", Field(mate, "creatureName"));
		Assert.Equal("<WolfPlayer(Clone)>", Field(mate, "Mate"));
	}

	// The episode-2 format reads back whole (wolf, mate, territory, pups, den, mission status, records, odd characters);
	// each reader refuses the other format; the lists sort saves by name, skip unreadable files and put mated
	// episode-1 saves in both; the second map is open while such a save is there.
	[Fact]
	public void FormatsReadBackWholeAndTheListsFollowTheRules()
	{
		SaveUtil.SavePath = Saves(PlayerRun.NewDataFolder(), "Alone", "save=SaveGameFacade\n", "Mated", MatedGame.Value.save, "Broken", "save=SaveGameFacade\nsave.pcData=SaveGameFacade+PCData\nsave.pcData.experience=lots\n")
			+ Path.DirectorySeparatorChar + "Saves" + Path.DirectorySeparatorChar;
		SaveGameFacade2 save = SaveGameFacade2.NewSave(SaveUtil.SavePath + "Two.wolfquest");
		save.episode = WQEpisode.WE_2;
		save.pcData = new SaveGameFacade2.PCData();
		save.pcData.wolf = new SaveGameFacade2.Wolf();
		save.pcData.wolf.name = "Sky = 50%\nBlue";
		save.pcData.wolf.health = 55.5f;
		save.pcData.wolf.extraFood = 0.4f;
		save.pcData.wolf.startFinalJourneyMissionOnHowl = true;
		save.pcData.wolf.location = new Vector3(1.25f, 2, -3);
		save.pcData.wolf.rotation = Quaternion.Euler(0, 90, 0);
		save.pcData.wolf.color = new Color(0.1f, 0.2f, 0.3f, 1);
		save.pcData.wolf.sex = Sex.Female;
		save.pcData.experience = 1200;
		save.pcData.stats = new RuntimeWolfStats();
		save.pcData.stats.timeInGame = 61.5f;
		save.pcData.mate = new SaveGameFacade2.MateData();
		save.pcData.mate.wolf = new SaveGameFacade2.Wolf();
		save.pcData.mate.wolf.name = "";
		save.pcData.ep2Territory = new float[] { 0.25f, 1 };
		SaveGameFacade2.StrangerStatistics met = new SaveGameFacade2.StrangerStatistics();
		met.triggerName = "Pack A";
		met.npcsMet = 3;
		save.pcData.npcsMetData.Add(met);
		SaveGameFacade2.Carcass carcass = new SaveGameFacade2.Carcass();
		carcass.foodValue = 40;
		save.carcasses = new ArrayList { carcass };
		save.strangerWolves = new ArrayList();
		SaveGameFacade2.Wolf pup = new SaveGameFacade2.Wolf();
		pup.name = "Pip";
		save.pups = new ArrayList { pup };
		save.den = "North Den";
		save.missionStatus = "TrainPups;1";
		save.Persist();

		SaveGameFacade2 read = SaveGameFacade2.ReadSave(SaveUtil.SavePath + "Two.wolfquest");
		Assert.Equal(WQEpisode.WE_2, read.episode);
		Assert.Equal("Sky = 50%\nBlue", read.pcData.wolf.name);
		Assert.Equal(55.5f, read.pcData.wolf.health);
		Assert.Equal(0.4f, read.pcData.wolf.extraFood);
		Assert.True(read.pcData.wolf.startFinalJourneyMissionOnHowl);
		Assert.Equal(save.pcData.wolf.location, read.pcData.wolf.location);
		Assert.Equal(save.pcData.wolf.rotation, read.pcData.wolf.rotation);
		Assert.Equal(save.pcData.wolf.color, read.pcData.wolf.color);
		Assert.Equal(Sex.Female, read.pcData.wolf.sex);
		Assert.Equal(1200, read.pcData.experience);
		Assert.Equal(61.5f, read.pcData.stats.timeInGame);
		Assert.Equal("", read.pcData.mate.wolf.name);
		Assert.Equal(new float[] { 0.25f, 1 }, read.pcData.ep2Territory);
		Assert.Equal(3, ((SaveGameFacade2.StrangerStatistics)read.pcData.npcsMetData[0]).npcsMet);
		Assert.Equal(40f, ((SaveGameFacade2.Carcass)read.carcasses[0]).foodValue);
		Assert.Empty(read.strangerWolves);
		Assert.Equal("Pip", ((SaveGameFacade2.Wolf)read.pups[0]).name);
		Assert.Equal("North Den", read.den);
		Assert.Equal("TrainPups;1", read.missionStatus);
		Assert.Null(SaveGameFacade.ReadSave(SaveUtil.SavePath + "Two.wolfquest"));
		Assert.Null(SaveGameFacade2.ReadSave(SaveUtil.SavePath + "Mated.wolfquest"));
		Assert.Null(SaveGameFacade.ReadSave(SaveUtil.SavePath + "Alone.wolfquest").pcData);

		SaveDescriptor[] one = SaveUtil.Episode1Saves, two = SaveUtil.Episode2Saves;
		Assert.Equal(new[] { "Alone", "Mated" }, System.Array.ConvertAll(one, d => d.PrettyName));
		Assert.Equal(new[] { "Mated", "Two" }, System.Array.ConvertAll(two, d => d.PrettyName));
		Assert.Equal(WQEpisode.WE_1, two[0].SaveFormat);
		Assert.Equal(WQEpisode.WE_2, two[1].SaveFormat);
		Assert.Equal(SaveUtil.SavePath + "Two.wolfquest", two[1].Path + two[1].SaveName);
		Assert.True(SaveUtil.Episode2Available);
		SaveUtil.Remove("Mated.wolfquest");
		SaveUtil.Remove("Two.wolfquest");
		Assert.False(SaveUtil.Episode2Available);
		Assert.Single(SaveUtil.Episode1Saves);
	}
}
