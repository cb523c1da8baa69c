using System;
using Xunit;
using static PlayerRun;

// J29, J30, J33, J37, J39, J42: the in-game windows of the first map, reached from the menu as a user reaches them.
public class WindowsTests
{
	// In the first map after the flyby, with the keyboard legend that follows the opening dialog closed.
	const string InMap = PlayerRun.Flyby + "click Close\n";
	const string Options = InMap + "key Options\n";

	static string[] Screens(string script, string dataFolder = null)
	{
		string output = PlayerRun.Run(script, null, dataFolder);
		Assert.DoesNotContain("Exception", output);
		return output.Split("> screen");
	}

	// J37: Options hides the HUD and compass cameras behind the menu; Resume Game brings them back.
	[Fact]
	public void OptionsMenuHidesTheHudAndResumeRestoresIt()
	{
		string[] parts = PlayerRun.Run(Options + "screen\nobjects UI Camera\nobjects Compass Camera\nclick Resume Game\nscreen\nobjects UI Camera\nobjects Compass Camera\n")
			.Split("> click Resume Game");
		Assert.DoesNotContain("Exception", parts[0] + parts[1]);
		foreach (string button in new string[] { "Resume Game", "New Game", "Pack Stats", "Game Settings", "Interface Help", "Credits", "Quit Game" })
			Assert.Contains("button: " + button + "\n", parts[0]);
		Assert.Contains("window #0 \"Options\"", parts[0]);
		Assert.Contains("UI Camera [inactive]", Object(parts[0], "UI Camera"));
		Assert.Contains("Camera [disabled]", Object(parts[0], "Compass Camera"));
		Assert.DoesNotContain("window #0", parts[1]);
		Assert.DoesNotContain("[inactive]", Object(parts[1], "UI Camera"));
		Assert.DoesNotContain("[disabled]", Object(parts[1], "Compass Camera"));
	}

	// J37: New Game goes back to the main menu; Quit Game asks first, Cancel returns to the menu, Quit ends the player.
	[Fact]
	public void NewGameReturnsToTheMainMenuAndQuitAsksFirst()
	{
		string[] screens = Screens(Options + "click New Game\nframes 5\nscreen\n");
		Assert.Contains("button: Single Player", screens[1]);
		Assert.DoesNotContain("window #0", screens[1]);

		screens = Screens(Options + "click Quit Game\nscreen\nclick Cancel\nscreen\nclick Quit Game\nclick Quit\nscreen\n");
		Assert.Contains("window #11 \"Quit Game\"", screens[1]);
		Assert.Contains("button: Cancel", screens[1]);
		Assert.DoesNotContain("window #11", screens[2]);
		Assert.Contains("window #0 \"Options\"", screens[2]);
		Assert.Equal(3, screens.Length);
	}

	// J42: Credits shows the shipped roll over the menu; Return closes it and the menu can be resumed.
	[Fact]
	public void CreditsShowTheRollAndReturnCloses()
	{
		string[] screens = Screens(Options + "click Credits\nscreen\nkey return\nscreen\nclick Resume Game\nscreen\n");
		Assert.Contains("window #2 \"", screens[1]);
		Assert.Contains("label: Game Design\\nThe design team", screens[1]);
		Assert.Contains("button: Done", screens[1]);
		Assert.DoesNotContain("window #2", screens[2]);
		Assert.Contains("window #0", screens[2]);
		Assert.DoesNotContain("window #0", screens[3]);
	}

	// J39: the chosen quality reaches the landscape (draw distance), the volume the music and leaves the grass draw distance
	// of the quality level, Show Framerate the counter; Done returns to the menu.
	[Fact]
	public void GameSettingsApplyWhatIsChosen()
	{
		string output = PlayerRun.Run(Options + "click Game Settings\nscreen\nslide 1 0.3\nobjects Terrain\nclick Fastest\nclick Show Framerate\nclick Done\n"
			+ "frames 30\nscreen\nobjects Main Camera\nobjects Music\n");
		Assert.Contains("detailObjectDistance = 50\n", Object(output, "Terrain"));
		Assert.DoesNotContain("Exception", output);
		string[] screens = output.Split("> screen");
		Assert.Contains("window #6 \"Game Settings\"", screens[1]);
		Assert.Contains("toolbar: Fastest Fast Simple [Good] Beautiful Fantastic", screens[1]);
		Assert.Contains("slider #1: 0.8 (0..1)", screens[1]);
		Assert.Contains("toggle [x] Show Tutorials", screens[1]);
		Assert.DoesNotContain("window #6", screens[2]);
		Assert.Contains("window #0", screens[2]);
		Assert.Contains("label: 50.0", screens[2]);
		Assert.Contains("farClipPlane = 500", Object(output, "Main Camera"));
		Assert.Contains("volume = 0.3", Object(output, "Music"));
	}

	// Changed settings are written on Done and found again by the next run of the player on the same data folder;
	// Reset puts the steering back to the wolf's default.
	[Fact]
	public void SettingsPersistAcrossARestart()
	{
		string data = PlayerRun.NewDataFolder();
		string set = Options + "click Game Settings\nslide 1 0.3\nslide 2 1.5\nclick Weather Effects\nclick Show Framerate\nclick Show Tutorials\nclick Done\n";
		Screens(set, data);
		string[] screens = Screens(InMap + "key Options\nclick Game Settings\nscreen\nclick Reset\nscreen\n", data);
		Assert.Contains("slider #1: 0.3 (0..1)", screens[1]);
		Assert.Contains("slider #2: 1.5 (0.25..2)", screens[1]);
		Assert.Contains("toggle [ ] Weather Effects", screens[1]);
		Assert.Contains("toggle [x] Show Framerate", screens[1]);
		Assert.Contains("toggle [ ] Show Tutorials", screens[1]);
		Assert.Contains("slider #2: 1 (0.25..2)", screens[2]);
	}

	// Hide HUD keeps the HUD off when the menu closes; showing it again brings it back on the next close.
	[Fact]
	public void HiddenHudStaysOffAfterTheMenu()
	{
		string output = PlayerRun.Run(Options + "click Game Settings\nclick Hide HUD\nclick Done\nclick Resume Game\nobjects UI Camera\n"
			+ "key Options\nclick Game Settings\nclick Hide HUD\nclick Done\nclick Resume Game\nobjects UI Camera\n");
		Assert.DoesNotContain("Exception", output);
		string[] parts = output.Split("> key Options");
		Assert.Contains("UI Camera [inactive]", Object(parts[1], "UI Camera"));
		Assert.DoesNotContain("[inactive]", Object(parts[2], "UI Camera"));
	}

	// J29: the compass camera fills the compass overlay below its top padding, at the front after the flyby; the mate
	// locator sits right below it and stays off without a mate.
	[Fact]
	public void CompassCamerasSitOverTheOverlay()
	{
		string output = PlayerRun.Run(InMap + "objects Compass Camera\nobjects Mate Locator Camera\n");
		Assert.DoesNotContain("Exception", output);
		string compass = Object(output, "Compass Camera");
		Assert.Contains("depth = 10", compass);
		Assert.Contains("rect = (x:-0.50, y:-0.50, width:1.00, height:0.97)", compass);
		Assert.Contains("Camera [disabled]", Object(output, "Mate Locator Camera"));
		Assert.Contains("rect = (x:-0.50, y:-1.49, width:1.00, height:0.99)", Object(output, "Mate Locator Camera"));
	}

	// J30: Map Toggle shows the map with the wolf's name and the legend (no pack pair before a mate), hides the HUD and
	// compass, and Close Map restores them.
	[Fact]
	public void WorldMapShowsTheLegendAndCloseMapRestoresTheHud()
	{
		string[] parts = PlayerRun.Run(InMap + "key Map Toggle\nscreen\nobjects Map Camera\nobjects UI Camera\nobjects Compass Camera\n"
			+ "click Close Map\nscreen\nobjects Map Camera\nobjects UI Camera\nobjects Compass Camera\n").Split("> click Close Map");
		Assert.DoesNotContain("Exception", parts[0] + parts[1]);
		Assert.Contains("window #5", parts[0]);
		Assert.Contains("label: Grey:", parts[0]);
		Assert.Contains("label: Elk Hunt:", parts[0]);
		Assert.Contains("label: Territory Challenge:", parts[0]);
		Assert.DoesNotContain("Pack Pair", parts[0]);
		Assert.Contains("button: Close Map", parts[0]);
		Assert.DoesNotContain("[inactive]", Object(parts[0], "Map Camera"));
		Assert.Contains("UI Camera [inactive]", Object(parts[0], "UI Camera"));
		Assert.Contains("Camera [disabled]", Object(parts[0], "Compass Camera"));
		Assert.DoesNotContain("window #5", parts[1]);
		Assert.Contains("Map Camera [inactive]", Object(parts[1], "Map Camera"));
		Assert.DoesNotContain("[inactive]", Object(parts[1], "UI Camera"));
		Assert.DoesNotContain("[disabled]", Object(parts[1], "Compass Camera"));
	}

	// J30: in Slough Creek the map has its own title and the legend of the fixed missions it holds.
	[Fact]
	public void SloughCreekMapHasItsOwnTitleAndLegend()
	{
		string[] screens = Screens("frames 3\nclick Single Player\nclick Slough Creek\nclick Pups\nclick Load\nframes 10\nclick OK\nkey space\nframes 5\n"
			+ "click Name Pups\nclick OK\nkey Map Toggle\nscreen\n", Saves(NewDataFolder(), "Pups", PupTests.Save("80", "5")));
		Assert.Contains("label: Slough\\nCreek\n", screens[1]);
		Assert.Contains("label: Pack Pair:\n", screens[1]);
		foreach (string mission in new string[] { "Elk Hunt", "Territory Challenge", "Den Defense", "Rendezvous", "Cattle Ranch" })
			Assert.Contains("label: " + mission + ":\n", screens[1]);
	}

	// J33: Pack Stats shows the wolf's stats, the ten counters and the time in game, which counts play time; Done
	// returns to the menu.
	[Fact]
	public void StatsWindowShowsTheWolfAndCountsTimeInGame()
	{
		string[] screens = Screens(Options + "click Pack Stats\nscreen\nclick Done\nscreen\nclick Resume Game\nhold Vertical 1 3000\nkey Options\nclick Pack Stats\nscreen\n");
		Assert.Contains("window #16 \"Your Wolf Stats\"", screens[1]);
		Assert.Contains("label: Grey\n  label: 100\n", screens[1]);
		Assert.Contains("label: Times Died:\n    label: 0", screens[1]);
		Assert.Contains("label: Dispersal Encounters:\n    label: 0", screens[1]);
		Assert.Contains("label: 00:00:0", screens[1]);
		Assert.DoesNotContain("window #16", screens[2]);
		Assert.Contains("window #0", screens[2]);
		Assert.Contains("label: 00:01:0", screens[3]);
	}
}
