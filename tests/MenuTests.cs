using System.IO;
using Xunit;

// J01-J03: from the main menu of level 0 through the single-player window and the wolf customizer into the first map.
public class MenuTests
{
	const string Start = "frames 3\nclick Single Player\n";
	const string NewGame = Start + "click New Game\n";

	[Fact]
	public void MainMenuShowsItsButtonsAndQuitEndsThePlayer()
	{
		string output = PlayerRun.Run("frames 3\nscreen\nclick QUIT\nscreen\n");
		Assert.Contains("button: Single Player", output);
		Assert.Contains("button: Multiplayer", output);
		Assert.Contains("label: Version ", output);
		Assert.Contains("label: Copyright", output);
		// The quit ends the player: the screen after it is never printed.
		Assert.EndsWith("> click QUIT", output.Trim());
	}

	[Fact]
	public void SinglePlayerOpensItsWindow()
	{
		string output = PlayerRun.Run(Start + "screen\n");
		Assert.Contains("window #98 \"Single Player Games\"", output);
		Assert.Contains("button: New Game", output);
		Assert.Contains("button: Amethyst Mountain", output);
		Assert.DoesNotContain("button: QUIT", output);
	}

	// J02: the continue button opens the load picker, Escape and Go Back return to the menu, New Game opens the customizer.
	[Fact]
	public void SinglePlayerWindowLeadsToLoadPickerMenuAndCustomizer()
	{
		string[] screens = PlayerRun.Run(Start + "click Amethyst Mountain\nscreen\nclick Cancel\nclick Single Player\nkey escape\nscreen\n"
			+ "click Single Player\nclick Go Back\nscreen\nclick Single Player\nclick New Game\nscreen\n").Split("> screen");
		Assert.Contains("window #1 \"Load Game\"", screens[1]);
		Assert.Contains("button: Load", screens[1]);
		Assert.Contains("button: Single Player", screens[2]);
		Assert.Contains("button: Single Player", screens[3]);
		Assert.Contains("window #3 \"Customize Your Wolf\"", screens[4]);
		Assert.Contains("field #1 (NameText): \"\"", screens[4]);
	}

	[Fact]
	public void SecondMapButtonIsGreyedWithItsHintWithoutAnEpisode2Save()
	{
		string output = PlayerRun.Run(Start + "click Slough Creek\nscreen\n");
		Assert.Contains("label: (You must complete Amethyst Mountain before you can play Slough Creek.)", output);
		Assert.Contains("window #98", output);
		Assert.DoesNotContain("Load Game", output);
	}

	// J03: a named wolf, Play Game: the loading alert shows and the first map loads.
	[Fact]
	public void PlayGameWritesTheWolfAndLoadsTheFirstMap()
	{
		string data = PlayerRun.NewDataFolder();
		string output = PlayerRun.Run(NewGame + "type Lobo\nclick Save Wolf & Play Game\nscreen\n", null, data);
		Assert.Contains("label: Please wait while the map loads.", output);
		Assert.Contains("Level was loaded: 1", output);
		Assert.Contains("s\tWolf Name\tLobo", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
	}

	// The field keeps 8 characters; a name the filter changes is shown filtered and needs a second press.
	[Fact]
	public void NameTheFilterChangesBlocksTheStartUntilClean()
	{
		string output = PlayerRun.Run(NewGame + "type Shitfaced\nclick Save Wolf & Play Game\nscreen\nclick Save Wolf & Play Game\n");
		string[] parts = output.Split("> screen");
		Assert.Contains("field #1 (NameText): \"****face\"", parts[1]);
		Assert.DoesNotContain("Level was loaded: 1", parts[0]);
		Assert.Contains("Level was loaded: 1", parts[1]);
	}

	// Strength takes from stamina and speed alike; stamina then trades with speed; Reset Bonus puts all three back.
	[Fact]
	public void StatSlidersKeepTheirSumAndResetBonusRestoresThem()
	{
		string[] screens = PlayerRun.Run(NewGame + "slide 3 1\nscreen\nslide 4 0.4\nscreen\nclick Reset Bonus\nscreen\n").Split("> screen");
		Assert.Contains("slider #4: 0.25 (1..0)", screens[1]);
		Assert.Contains("slider #5: 0.25 (1..0)", screens[1]);
		Assert.Contains("slider #4: 0.4 (1..0)", screens[2]);
		Assert.Contains("slider #5: 0.1 (1..0)", screens[2]);
		Assert.Contains("label: Strength\\n0.0", screens[3]);
		Assert.Contains("label: Stamina\\n0.0", screens[3]);
		Assert.Contains("label: Speed\\n0.0", screens[3]);
	}

	// A female wolf keeps her smaller size after later edits, and the window reads the wolf back when it opens again.
	[Fact]
	public void WolfPrefsAreWrittenAndReadBackOnReopen()
	{
		string data = PlayerRun.NewDataFolder();
		PlayerRun.Run(NewGame + "type Lobo\nclick pelt 3\nclick Female\nslide 3 1\nkey return\n", null, data);
		string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"));
		Assert.Contains("i\tWolf Sex\t1", prefs);
		Assert.Contains("f\tWolf Size\t1\n", prefs.Replace("\r", "") + "\n");
		string output = PlayerRun.Run(NewGame + "screen\n", null, data);
		Assert.Contains("field #1 (NameText): \"Lobo\"", output);
		Assert.Contains("toolbar: pelt 1 pelt 2 [pelt 3] pelt 4 pelt 5", output);
		Assert.Contains("toolbar: Male [Female]", output);
		Assert.Contains("slider #3: 1 (1..0)", output);
	}
}
