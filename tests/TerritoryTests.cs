using System.IO;
using Xunit;

// J27, J28 and the cattle ranch: an episode-2 game loaded from Slough Creek's list, as a player's save of it holds it:
// the Cottonwood Den with its territory of six wedges clockwise from north (radius 150 around x 475, z 525), the
// missions' status ("current|story|" then each mission's reached flag, in the order Find Den, Defend Den, Mark Territory,
// Train Pups, Grow Pups, Final Journey, Cattle Ranch) and the wolf's place facing north. The loaded mission shows its
// dialog again.
public class TerritoryTests
{
	const string Load = "frames 3\nclick Single Player\nclick Slough Creek\nclick Load\nframes 10\nclick OK\nkey space\nframes 20\n";

	static string Data(float x, float z, string status, string territory, string more = "")
	{
		status = status.Replace("|", "%7C");
		string data = PlayerRun.NewDataFolder();
		Directory.CreateDirectory(Path.Combine(data, "Saves"));
		string[] wedges = territory.Split(',');
		string save = "save=SaveGameFacade2\nsave.episode=WE_2\nsave.pcData=SaveGameFacade2+PCData\nsave.pcData.wolf=SaveGameFacade2+Wolf\n"
			+ "save.pcData.wolf.location=UnityEngine.Vector3\nsave.pcData.wolf.location.x=" + x + "\nsave.pcData.wolf.location.z=" + z + "\n"
			+ "save.pcData.wolf.rotation=UnityEngine.Quaternion\nsave.pcData.wolf.rotation.w=1\nsave.pcData.wolf.sex=Female\n"
			+ "save.pcData.wolf.name=Luna\nsave.pcData.wolf.health=100\nsave.pcData.wolf.energy=100\nsave.pcData.wolf.size=1\n"
			+ "save.pcData.stats=RuntimeWolfStats\nsave.pcData.mate=SaveGameFacade2+MateData\nsave.pcData.mate.wolf=SaveGameFacade2+Wolf\n"
			+ "save.pcData.mate.wolf.name=Sky\nsave.pcData.npcsMetData=0\nsave.pcData.ep2Territory=6\n";
		for (int i = 0; i < 6; i++) save += "save.pcData.ep2Territory." + i + "=" + wedges[i] + "\n";
		File.WriteAllText(Path.Combine(data, "Saves", "Pack"), save + "save.carcasses=0\nsave.strangerWolves=0\n"
			+ "save.den=Cottonwood%20Den\nsave.missionStatus=" + status + "\n" + more);
		return data;
	}

	static string[] Run(string script, string data)
	{
		string output = PlayerRun.Run(script, null, data);
		Assert.DoesNotContain("Exception", output);
		return output.Split("> screen");
	}

	// J27: with the marking running the minimap shows the territory's marking; a howl in the north-west wedge, the one
	// left half marked, completes it; the dialog's OK saves the game aside with the marking whole and the pups' training
	// next, and the map loads again in spring, where the litter is born.
	[Fact]
	public void HowlingInTheLastWedgeMarksTheTerritoryAndSpringComes()
	{
		string data = Data(455, 555, "2|2|1|1|1|0|0|0|0", "1,1,1,1,1,0.5");
		string[] screens = Run(Load + "screen\nclick OK\nclick Done\nhold Vertical 1 5\nframes 20\nkey Howl\nframes 100\nscreen\nclick OK\nframes 5\nscreen\n"
			+ "click OK\nkey space\nframes 20\nscreen\n", data);
		Assert.Contains("guitexture Territory Map Border", screens[1]);
		Assert.Contains("label: Mark Your Territory", screens[1]);
		Assert.Contains("guitext Territory Quality: 92%", screens[1]);
		Assert.Contains("guitexture Territory Meter: terr_meter009", screens[1]);
		Assert.Contains("guitext Territory Quality: 100%", screens[2]);
		Assert.Contains("label: Mission Completed!\n  label: Your territory is well marked.", screens[2]);
		Assert.Contains("label: Spring Has Come", screens[3]);
		string spring = File.ReadAllText(Path.Combine(data, "Saves", "Missions", "Spring"));
		Assert.Contains("save.missionStatus=3%7C2%7C1%7C1%7C1%7C0%7C0%7C0%7C0", spring);
		Assert.Contains("save.pcData.ep2Territory.5=1\n", spring);
		Assert.Contains("label: Your Pups Are Born", screens[4]);
	}

	// J27: once the marking is done (the pups growing) the minimap is hidden; a howl outside the territory marks nothing and shows the map
	// for five seconds.
	[Fact]
	public void AHowlOutsideTheTerritoryMarksNothingAndShowsTheMapForAWhile()
	{
		string[] screens = Run(Load + "click OK\nclick Done\nscreen\nhold Vertical 1 5\nframes 20\nkey Howl\nframes 100\nscreen\nframes 250\nscreen\n",
			Data(475, 690, "4|4|1|1|1|1|1|0|0", "1,0.5,1,0,1,1"));
		Assert.DoesNotContain("Territory Quality", screens[1]);
		Assert.Contains("guitext Territory Quality: 75%", screens[2]);
		Assert.DoesNotContain("Territory Quality", screens[3]);
	}

	// The cattle ranch: its gate asks with a dialog; Stay Away keeps the wolf out until it walks into the gate again,
	// where the dialog asks again. Go In saves the game with the wolf outside the gate and loads the ranch, its calves
	// running from the wolf; its gate back asks to leave, and OK loads the saved game, with the pups' growing going on.
	[Fact]
	public void TheRanchIsEnteredThroughItsGateAndLeftBackToTheSavedGame()
	{
		string data = Data(700, 486, "4|4|1|1|1|1|1|0|0", "1,1,1,1,1,1");
		string[] screens = Run(Load + "click OK\nclick Done\nhold Vertical 1 60\nframes 10\nscreen\nclick Stay Away\nhold Vertical -1 150\n"
			+ "hold Vertical 1 100\nframes 10\nscreen\nclick Go In\nclick Done\nframes 5\nobjects Calf\n"
			+ "objects Cow\nhold Vertical 1 20\nscreen\nclick OK\nframes 10\nobjects WolfPlayer(Clone)\nclick OK\nkey space\nframes 20\nscreen\n", data);
		Assert.Contains("label: The Cattle Ranch", screens[1]);
		Assert.Contains("button: Stay Away\n  button: Go In", screens[1]);
		Assert.Contains("label: The Cattle Ranch", screens[2]);
		Assert.Contains("Level was loaded: 10", screens[2]);
		int calf = screens[2].IndexOf("> objects Calf"), cow = screens[2].IndexOf("> objects Cow");
		Assert.Contains("enemy = <WolfPlayer(Clone)>", screens[2].Substring(calf, cow - calf));
		Assert.Contains("enemy = null", screens[2].Substring(cow));
		Assert.Contains("label: Do you want to leave the cattle ranch and return to Slough Creek?", screens[3]);
		Assert.Contains("WolfPlayer(Clone) (700.0, 0.0, 488.5) tag Player layer 0 rotation (0.0, 180.0, 0.0)", screens[3]);
		Assert.Contains("label: Grow Your Pups", screens[4]);
		Assert.Contains("save.missionStatus=4%7C4%7C1%7C1%7C1%7C1%7C1%7C0%7C1", File.ReadAllText(Path.Combine(data, "Saves", "Missions", "Cattle Ranch")));
	}

	// J28: the howl armed by the journey's dialog starts it; the stranger pack's territory on the way brings its warning,
	// and the rendezvous site the triumph: the camera circles, the screen blips and fades to black, the bird mark goes,
	// "The End" and the credits come.
	[Fact]
	public void TheHowlStartsTheJourneyAndTheRendezvousSiteEndsTheGame()
	{
		string[] screens = Run(Load + "hold Vertical 1 10\nframes 30\nkey Howl\nframes 60\nhold Vertical 1 80\nscreen\nclick OK\n"
			+ "hold Vertical 1 200\nframes 700\nscreen\nobjects Bird Mark\nobjects Screen Fade\n",
			Data(300, 626, "5|5|1|1|1|1|1|1|0", "1,1,1,1,1,1", "save.pcData.wolf.startFinalJourneyMissionOnHowl=True\n"));
		Assert.Contains("label: Stranger Wolves Ahead", screens[1]);
		Assert.Contains("Spiral", screens[1]);
		Assert.Contains("label: The End", screens[2]);
		Assert.Contains("window #2 ", screens[2]);
		Assert.Contains("guitexture Screen Fade", screens[2]);
		Assert.Contains("Renderer\n    enabled = False", screens[2]);
		Assert.Contains("color = RGBA(0.000, 0.000, 0.000, 1.000)", screens[2]);
	}

	// J28: a journey waiting without its howl shows its dialog after the load; the world map offers Start Journey while
	// the journey waits, and no more once it runs; the journey makes the
	// water fast and leaves the compass pointing at the rendezvous site alone (the elk hunt's landmark goes).
	[Fact]
	public void TheMapStartsTheJourney()
	{
		string[] screens = Run(Load + "objects Icon\nscreen\nclick OK\nclick Done\nkey Map Toggle\nframes 2\nscreen\nclick Start Journey\nframes 2\nobjects Icon\n"
			+ "objects Water Features\nkey Map Toggle\nframes 2\nscreen\n", Data(300, 626, "5|5|1|1|1|1|1|1|0", "1,1,1,1,1,1"));
		Assert.Contains("Renderer\n    enabled = True", screens[0]);
		Assert.Contains("label: The Final Journey", screens[1]);
		Assert.Contains("button: Start Journey", screens[2]);
		Assert.Contains("Renderer\n    enabled = False", screens[2]);
		Assert.Contains("isFast = True", screens[2]);
		Assert.DoesNotContain("Start Journey", screens[3]);
	}
}
