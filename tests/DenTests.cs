using System;
using System.IO;
using Xunit;
using static PlayerRun;

// J24, J26, J33: the second map as a user reaches it: a first-map game won a mate (seed 1), saved, and loaded from
// Slough Creek in a second run on the same data. Find Den opens after the flyby; the dens lie north-west (Cottonwood
// Den) and north-east of the spawn: turned 45 degrees left, 300 frames bring the wolf into Cottonwood Den's outer zone,
// 100 more to the den itself.
public class DenTests
{
	const string Saved = PlayerRun.Mated + "click OK\nkey Options\nclick Save Game\ntype Pack\nclick Save\nframes 3\n";
	const string Second = "frames 3\nclick Single Player\nclick Slough Creek\nclick Load\nframes 10\nclick OK\nkey space\nframes 5\n";
	const string ToDen = "hold Mouse X -1 9\nhold Vertical 1 300\n";

	// A data folder holding the mated first-map game saved as "Pack".
	static string MatedGame()
	{
		string data = PlayerRun.NewDataFolder();
		Run(Saved, data);
		return data;
	}

	static string Run(string script, string data)
	{
		string output = PlayerRun.Run(script, null, data);
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	// J26, J24: Find Den shows its text and, tutorials being on, what to do. Near a den "Nearby Den" tells of it; at
	// the den "Choose Den" offers it; keeping on looking, backing out and coming back offers it again, and making it the den
	// completes the mission: the next dialog opens on "Mission Completed!" and goes on to Defend Den. So it does with the
	// tutorials off, from an episode-2 save in Find Den.
	[Fact]
	public void FindDenLeadsToChoosingADenAndOnToDefendingIt()
	{
		string output = Run(Second + "screen\nclick OK\nscreen\nclick Done\n" + ToDen + "screen\nclick OK\nhold Vertical 1 100\nscreen\n"
			+ "click Keep looking\nhold Vertical -1 250\nhold Vertical 1 100\nscreen\nclick Make this my den\nframes 2\nscreen\n"
			+ "click OK\nscreen\n", MatedGame());
		string[] screens = output.Split("> screen");
		Assert.Contains("window #20 \"\"\n  label: Find a Den\n  label: Spring is coming", screens[1]);
		Assert.Contains("label: What to Do\n  label: Explore Slough Creek", screens[2]);
		Assert.Contains("label: Nearby Den\n", screens[3]);
		Assert.Contains("button: OK", screens[3]);
		Assert.Contains("label: Choose Den\n", screens[4]);
		Assert.Contains("label: A hollow under the roots of an old cottonwood", screens[4]);
		Assert.Contains("button: Make this my den\nbutton: Keep looking", screens[4]);
		Assert.Contains("label: Choose Den\n", screens[5]);
		Assert.Contains("label: Mission Completed!\n  label: You have chosen your den.", screens[6]);
		Assert.Contains("label: Defend Your Den\n", screens[7]);
		string data = Saves(PlayerRun.NewDataFolder(), "Den", PupTests.Save("100", "30").Replace("save.pups=2", "save.pups=0")
			.Replace("3%7C3%7C1%7C1%7C1%7C1", "0%7C0%7C1%7C0%7C0%7C0").Replace("Cottonwood%20Den", ""));
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "s\tShow Tutorials\tFalse\n");
		output = Run(Second + "click OK\n" + ToDen + "click OK\nhold Vertical 1 100\nclick Make this my den\nframes 2\nscreen\n", data);
		Assert.Contains("label: Mission Completed!\n  label: You have chosen your den.", output);
	}

	// J33: the den and the mission reached come back with an episode-2 save: after the load Defend Den's dialog opens again
	// (no Find Den), the den no longer offers itself, and saving again writes the same den and mission status.
	[Fact]
	public void TheChosenDenAndTheMissionComeBackFromASave()
	{
		string data = MatedGame();
		Run(Second + "click OK\nclick Done\n" + ToDen + "click OK\nhold Vertical 1 100\nclick Make this my den\nframes 2\nclick OK\nclick OK\n"
			+ "click Done\nkey Options\nclick Save Game\ntype Den\nclick Save\nframes 3\n", data);
		string output = Run(Second + "frames 100\nscreen\nclick OK\nclick Done\nhold Mouse X 1 36\nhold Vertical 1 100\nhold Mouse X 1 36\nhold Vertical 1 100\nscreen\n"
			+ "key Options\nclick Save Game\ntype Again\nclick Save\nframes 3\n", data);
		string[] screens = output.Split("> screen");
		Assert.Contains("window #20 \"\"\n  label: Defend Your Den\n", screens[1]);
		Assert.DoesNotContain("Find a Den", screens[1]);
		Assert.Contains("...den already selected", output);
		Assert.DoesNotContain("Choose Den", screens[2]);
		string saved = File.ReadAllText(Path.Combine(data, "Saves", "Den.wolfquest")), again = File.ReadAllText(Path.Combine(data, "Saves", "Again.wolfquest"));
		Assert.Contains("save.den=Cottonwood%20Den\n", saved);
		Assert.Contains("save.den=Cottonwood%20Den\n", again);
		string status = saved.Substring(saved.IndexOf("save.missionStatus="));
		Assert.Equal(status, again.Substring(again.IndexOf("save.missionStatus=")));
		Assert.StartsWith("save.missionStatus=1%7C1%7C1%7C1%7C0", status);
	}

	// J26, J22 in the second map, from an episode-2 save at the spawn: while the den is still to be found the strangers'
	// area stays empty. With the den chosen (Defend Den), backing away from Ash does not defend the den; the area, left,
	// brings a stranger again on the next entry (its episode-2 controller re-arms it), and facing him down until he runs
	// completes the mission.
	[Fact]
	public void StrangersComeOnceADenIsChosenAndStandingUpToOneDefendsIt()
	{
		const string Load = "frames 3\nclick Single Player\nclick Slough Creek\nclick Den\nclick Load\nframes 10\nclick OK\nkey space\nframes 5\n"
			+ "click OK\nclick Done\nhold Mouse X 1 36\nhold Vertical 1 350\n";
		string save = PupTests.Save("100", "30").Replace("save.pups=2", "save.pups=0");
		string output = Run(Load + "objects Stranger Wolf(Clone)\n",
			Saves(PlayerRun.NewDataFolder(), "Den", save.Replace("3%7C3%7C1%7C1%7C1%7C1", "0%7C0%7C1%7C0%7C0%7C0").Replace("Cottonwood%20Den", "")));
		Assert.Contains("no object named \"Stranger Wolf(Clone)\"", output);
		output = Run(Load + "click Back away\nframes 350\nscreen\nclick OK\nhold Mouse X 1 35\nhold Vertical 1 250\nobjects Stranger Wolf(Clone)\n"
			+ "click Raise hackles\nframes 300\nclick Stand over\nframes 600\nscreen\n",
			Saves(PlayerRun.NewDataFolder(), "Den", save.Replace("3%7C3%7C1%7C1%7C1%7C1", "1%7C1%7C1%7C1%7C0%7C0")));
		string[] screens = output.Split("> screen");
		Assert.Contains("label: A Stranger Wolf\n", screens[1]);
		Assert.DoesNotContain("Mission Completed!", screens[1]);
		Assert.Contains("Stranger Wolf(Clone) (500.0, 0.0, 468.0) tag SocialWolf", Object(output, "Stranger Wolf(Clone)"));
		Assert.Contains("label: Mission Completed!\n  label: The stranger has backed down.", screens[2]);
	}
}
