using System.IO;
using Xunit;

// J27, J28 and the cattle ranch: an episode-2 game loaded from Slough Creek's list, as a player's save of it holds it:
// the den "Aspen Den" west of the spawn with its territory of four wedges clockwise from north (radius 50 around
// x 300, z 500), the missions' status (a digit a mission in the order Find Den, Defend Den, Train Pups, Mark Territory,
// Cattle Ranch, Grow Pups, Final Journey: 0 not reached, 1 reached, 2 current with its start to come, 3 running) and the
// wolf's place facing north.
public class TerritoryTests
{
	const string Load = "frames 3\nclick Single Player\nclick Slough Creek\nclick Load\nframes 10\nclick OK\nkey space\nframes 20\n";

	static string Data(float x, float z, string status, string territory, string more = "")
	{
		string data = PlayerRun.NewDataFolder();
		Directory.CreateDirectory(Path.Combine(data, "Saves"));
		string[] wedges = territory.Split(',');
		string save = "save=SaveGameFacade2\nsave.episode=WE_2\nsave.pcData=SaveGameFacade2+PCData\nsave.pcData.wolf=SaveGameFacade2+Wolf\n"
			+ "save.pcData.wolf.location=UnityEngine.Vector3\nsave.pcData.wolf.location.x=" + x + "\nsave.pcData.wolf.location.z=" + z + "\n"
			+ "save.pcData.wolf.rotation=UnityEngine.Quaternion\nsave.pcData.wolf.rotation.w=1\nsave.pcData.wolf.sex=Female\n"
			+ "save.pcData.wolf.name=Luna\nsave.pcData.wolf.health=100\nsave.pcData.wolf.energy=100\nsave.pcData.wolf.size=1\n"
			+ "save.pcData.stats=RuntimeWolfStats\nsave.pcData.mate=SaveGameFacade2+MateData\nsave.pcData.mate.wolf=SaveGameFacade2+Wolf\n"
			+ "save.pcData.mate.wolf.name=Sky\nsave.pcData.npcsMetData=0\nsave.pcData.ep2Territory=4\n";
		for (int i = 0; i < 4; i++) save += "save.pcData.ep2Territory." + i + "=" + wedges[i] + "\n";
		File.WriteAllText(Path.Combine(data, "Saves", "Pack"), save + "save.carcasses=0\nsave.strangerWolves=0\n"
			+ "save.den=Aspen%20Den\nsave.missionStatus=" + status + "\n" + more);
		return data;
	}

	static string[] Run(string script, string data)
	{
		string output = PlayerRun.Run(script, null, data);
		Assert.DoesNotContain("Exception", output);
		return output.Split("> screen");
	}

	// J27: with the marking running the minimap shows the territory's marking; a howl in the north-west wedge, the one
	// left half marked, completes it; the dialog's OK saves the game aside with the marking whole
	// and the ranch next, and the map loads again in spring, where the ranch's dialog comes.
	[Fact]
	public void HowlingInTheLastWedgeMarksTheTerritoryAndSpringComes()
	{
		string data = Data(280, 530, "1113000", "1,1,1,0.5");
		string[] screens = Run(Load + "screen\nhold Vertical 1 5\nframes 20\nkey Howl\nframes 100\nscreen\nclick OK\nframes 5\nscreen\n"
			+ "click OK\nkey space\nframes 20\nscreen\n", data);
		Assert.Contains("guitexture Territory Map Border", screens[1]);
		Assert.Contains("guitext Territory Quality: 88%", screens[1]);
		Assert.Contains("guitexture Territory Meter: terr_meter009", screens[1]);
		Assert.Contains("guitext Territory Quality: 100%", screens[2]);
		Assert.Contains("label: Mission Completed!\n  label: You marked your whole territory.", screens[2]);
		Assert.Contains("label: Spring Has Come", screens[3]);
		string spring = File.ReadAllText(Path.Combine(data, "Saves", "Missions", "Spring"));
		Assert.Contains("save.missionStatus=1111200", spring);
		Assert.Contains("save.pcData.ep2Territory.3=1\n", spring);
		Assert.Contains("label: Cattle Ranch", screens[4]);
	}

	// J27: once the marking is done the minimap is hidden; a howl outside the territory marks nothing and shows the map
	// for five seconds.
	[Fact]
	public void AHowlOutsideTheTerritoryMarksNothingAndShowsTheMapForAWhile()
	{
		string[] screens = Run(Load + "screen\nhold Vertical 1 5\nframes 20\nkey Howl\nframes 100\nscreen\nframes 250\nscreen\n",
			Data(300, 560, "1111130", "1,0.5,1,0"));
		Assert.DoesNotContain("Territory Quality", screens[1]);
		Assert.Contains("guitext Territory Quality: 63%", screens[2]);
		Assert.DoesNotContain("Territory Quality", screens[3]);
	}

	// The cattle ranch: its turn comes with a dialog; Stay Out keeps the wolf out until it walks into the ranch's gate,
	// where the dialog asks again. Enter saves the game with the wolf outside the gate and loads the ranch, its calves
	// running from the wolf; its gate back asks to leave, and OK loads the saved game, with the next mission's dialog.
	[Fact]
	public void TheRanchIsEnteredThroughItsGateAndLeftBackToTheSavedGame()
	{
		string data = Data(700, 486, "1111200", "1,1,1,1");
		string[] screens = Run(Load + "screen\nclick Stay Out\nhold Vertical 1 60\nframes 10\nscreen\nclick Enter\nframes 5\nobjects Calf\n"
			+ "objects Cow\nhold Vertical 1 20\nscreen\nclick OK\nframes 10\nobjects WolfPlayer(Clone)\nclick OK\nkey space\nframes 20\nscreen\n", data);
		Assert.Contains("label: Cattle Ranch", screens[1]);
		Assert.Contains("button: Stay Out\n  button: Enter", screens[1]);
		Assert.Contains("label: Cattle Ranch", screens[2]);
		Assert.Contains("Level was loaded: 10", screens[2]);
		int calf = screens[2].IndexOf("> objects Calf"), cow = screens[2].IndexOf("> objects Cow");
		Assert.Contains("enemy = <WolfPlayer(Clone)>", screens[2].Substring(calf, cow - calf));
		Assert.Contains("enemy = null", screens[2].Substring(cow));
		Assert.Contains("label: Do you want to leave the cattle ranch and return to Slough Creek?", screens[3]);
		Assert.Contains("WolfPlayer(Clone) (700.0, 0.0, 488.5) tag Player layer 0 rotation (0.0, 180.0, 0.0)", screens[3]);
		Assert.Contains("label: Grow Your Pups", screens[4]);
		Assert.Contains("save.missionStatus=1111120", File.ReadAllText(Path.Combine(data, "Saves", "Missions", "Cattle Ranch")));
	}

	// J28: the howl armed by the journey's dialog starts it; the stranger pack's territory on the way brings its warning,
	// and the rendezvous site the triumph: the camera circles, the screen blips and fades to black, the bird mark goes,
	// "The End" and the credits come.
	[Fact]
	public void TheHowlStartsTheJourneyAndTheRendezvousSiteEndsTheGame()
	{
		string[] screens = Run(Load + "hold Vertical 1 10\nframes 30\nkey Howl\nframes 60\nhold Vertical 1 80\nscreen\nclick OK\n"
			+ "hold Vertical 1 200\nframes 700\nscreen\nobjects Bird Mark\nobjects Screen Fade\n",
			Data(300, 626, "1111112", "1,1,1,1", "save.pcData.wolf.startFinalJourneyMissionOnHowl=True\n"));
		Assert.Contains("label: Stranger Wolves Ahead", screens[1]);
		Assert.Contains("Spiral", screens[1]);
		Assert.Contains("label: The End", screens[2]);
		Assert.Contains("window #2 ", screens[2]);
		Assert.Contains("guitexture Screen Fade", screens[2]);
		Assert.Contains("Renderer\n    enabled = False", screens[2]);
		Assert.Contains("color = RGBA(0.000, 0.000, 0.000, 1.000)", screens[2]);
	}

	// J28: the world map offers Start Journey while the journey waits, and no more once it runs; the journey makes the
	// water fast and leaves the compass pointing at the rendezvous site alone (the elk hunt's landmark goes).
	[Fact]
	public void TheMapStartsTheJourney()
	{
		string[] screens = Run(Load + "objects Icon\nkey Map Toggle\nframes 2\nscreen\nclick Start Journey\nframes 2\nobjects Icon\n"
			+ "objects Water Features\nkey Map Toggle\nframes 2\nscreen\n", Data(300, 626, "1111112", "1,1,1,1"));
		Assert.Contains("Renderer\n    enabled = True", screens[0]);
		Assert.Contains("button: Start Journey", screens[1]);
		Assert.Contains("Renderer\n    enabled = False", screens[1]);
		Assert.Contains("isFast = True", screens[1]);
		Assert.DoesNotContain("Start Journey", screens[2]);
	}
}
