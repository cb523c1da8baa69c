using System;
using Xunit;
using static PlayerRun;

// J22, J23: the stranger wolves' area south of the spawn in the first map, reached from the menu's new game, and the mate
// won there. Walking in spawns a stranger at the arena; crossing the arena trigger starts the encounter. With seed 1 the
// strangers come as Ash (the Ridge Pack's strong male), Ash, Rowan and Willow (dispersal wolves); seed 2 brings Flint (a
// weak hothead), seed 7 Sage. Random also moves with the frame count, so the waits are part of each fight's course.
public class StrangerTests
{
	static string Run(string script, int seed = 1, bool editor = false)
	{
		string output = PlayerRun.Run(script, null, null, editor, null, null, "STANDIN_SEED=" + seed);
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	// J22: the stranger waits at the arena; the encounter pins the wolf there and offers run, threaten, hold and submit at
	// the stranger's level. Running sends the wolf out of the area with its controls back, and the stranger goes with the
	// leaving; the second wolf met there brings the hint to look for a dispersal wolf.
	[Fact]
	public void RunningFromAStrangerLeavesItsAreaAndTheSecondMeetingBringsTheMateHint()
	{
		string output = Run(PlayerRun.Meet + "objects Stranger Wolf(Clone)\nscreen\nobjects WolfPlayer(Clone)\nclick Flee\nframes 350\nobjects WolfPlayer(Clone)\n"
			+ "objects Stranger Wolf(Clone)\nhold Mouse X 1 35\nhold Vertical 1 250\nclick Flee\nframes 350\nscreen\n");
		string[] screens = output.Split("> screen");
		Assert.Contains("Stranger Wolf(Clone) (500.0, 0.0, 468.0) tag SocialWolf", Object(output, "Stranger Wolf(Clone)"));
		Assert.Contains("creatureName = \"Ash\"", Object(output, "Stranger Wolf(Clone)"));
		Assert.Contains("packName = \"Ridge Pack\"", Object(output, "Stranger Wolf(Clone)"));
		Assert.Contains("window #20 \"\"\n  button: Flee\n  button: Attack\n  button: Stand ground\n  button: Roll over\n  label: The wolf bares its teeth", screens[1]);
		string pinned = Object(output, "WolfPlayer(Clone)"), left = Object(output, "WolfPlayer(Clone)", 2);
		Assert.Contains("WolfPlayer(Clone) (500.0, 0.0, 472.0)", pinned);
		Assert.Contains("WolfWalker [disabled]", pinned);
		Assert.Contains("WolfPlayer(Clone) (500.0, 0.0, 494.4)", left);
		Assert.DoesNotContain("WolfWalker [disabled]", left);
		Assert.Contains("no object named \"Stranger Wolf(Clone)\"", Object(output, "Stranger Wolf(Clone)", 2));
		Assert.Contains("label: Looking for a Mate", screens[2]);
	}

	// J22, J23: Willow is courted through her four levels, a heart for each; the fifth right choice wins her, she is named
	// and follows the wolf out, the mate hint shows, the HUD heart and the compass's mate locator come on, and she answers
	// a howl.
	[Fact]
	public void CourtingADispersalWolfWinsAMateThatFollowsAndAnswersAHowl()
	{
		string output = Run(PlayerRun.Mated + "objects WolfMate(Clone)\nobjects WolfPlayer(Clone)\nscreen\nclick OK\nobjects Mate Locator Camera\n"
			+ "key Howl\nframes 60\nobjects WolfMate(Clone)\n");
		string[] screens = output.Split("> screen");
		Assert.Contains("field #1 (NameText): \"\"\n  button: Leave Arena\n  box: \n  box: \n  box: \n  box: \n  box: \n  label: This wolf becomes your mate", screens[1]);
		Assert.Contains("label: Mate Name:", screens[1]);
		string mate = Object(output, "WolfMate(Clone)"), player = Object(output, "WolfPlayer(Clone)");
		Assert.Contains("WolfMate(Clone) (500.0, 0.0, 490.2)", mate);
		Assert.Contains("creatureName = \"Luna\"", mate);
		Assert.Contains("sex = Female", mate);
		Assert.Contains("wolfName = \"Luna\"", mate);
		Assert.Contains("Mate = <WolfPlayer(Clone)>", mate);
		Assert.Contains("WolfPlayer(Clone) (500.0, 0.0, 494.2)", player);
		Assert.Contains("Mate = <WolfMate(Clone)>", player);
		Assert.Contains("lastOneShot = <mate>", player);
		Assert.Contains("label: You Have a Mate", screens[2]);
		Assert.Contains("guitexture wolfMateStatus: heart", screens[2]);
		Assert.Contains("  Camera\n", Object(output, "Mate Locator Camera"));
		string howled = Object(output, "WolfMate(Clone)", 2);
		Assert.Contains("isHowling = True", howled);
		Assert.Contains("lastOneShot = <mate howl>", howled);
	}

	// J23, J33: with a mate the stats window is the pack's and shows her; a name the filter changes is shown filtered and
	// needs a second Done, then the mate carries it. She stays the mate of the wolf that respawns after a death.
	[Fact]
	public void StatsWindowRenamesTheMateFilteredAndTheMateStaysWithTheRespawnedWolf()
	{
		string output = Run(PlayerRun.Mated + "click OK\nkey Options\nclick Pack Stats\nscreen\ntype Shitface\nclick Done\nscreen\nclick Done\n"
			+ "objects WolfMate(Clone)\nclick Resume Game\nkey [4]\nframes 900\nobjects WolfMate(Clone)\nobjects WolfPlayer(Clone)\n", 1, true);
		string[] screens = output.Split("> screen");
		Assert.Contains("window #16 \"Your Pack Stats\"", screens[2]);
		Assert.Contains("label: Mate\n  label: Name\n  label: Health\n  field #1: \"Luna\"\n  label: 100", screens[2]);
		Assert.Contains("label: Strangers Survived:\n    label: 4", screens[2]);
		Assert.Contains("label: Dispersal Encounters:\n    label: 2", screens[2]);
		Assert.Contains("field #1: \"****face\"", screens[3]);
		string renamed = Object(output, "WolfMate(Clone)");
		Assert.Contains("creatureName = \"****face\"", renamed);
		Assert.Contains("wolfName = \"****face\"", renamed);
		string mate = Object(output, "WolfMate(Clone)", 2), player = Object(output, "WolfPlayer(Clone)");
		Assert.Contains("WolfPlayer(Clone) (490.0, 0.0, 494.4)", player);
		Assert.Contains("Mate = <WolfMate(Clone)>", player);
		Assert.Contains("mate = <WolfMate(Clone)>", player);
		Assert.Contains("Mate = <WolfPlayer(Clone)>", mate);
		Assert.Contains("WolfMate(Clone) (493.7, 0.0, 493.0)", mate);
	}

	// J22: fighting Ash, who always answers in kind: each of his bites costs twice his attack less the wolf's defence
	// (16 - 5 = 11 at first), "You died" shows, the stranger leaves and is gone, and a new wolf starts 10 units west.
	[Fact]
	public void FightingTheStrongStrangerEndsInDeathAndHeLeaves()
	{
		string output = Run(PlayerRun.Meet + "click Attack\nframes 250\nobjects WolfPlayer(Clone)\n" + Repeat("click Attack\nframes 250\n", 6)
			+ "click Attack\nframes 250\nscreen\nframes 500\nobjects Stranger Wolf(Clone)\nframes 500\nobjects WolfPlayer(Clone)\n");
		Assert.Contains("health = 89\n", Object(output, "WolfPlayer(Clone)"));
		Assert.Contains("label: You died", output.Split("> screen")[1]);
		Assert.Contains("no object named \"Stranger Wolf(Clone)\"", Object(output, "Stranger Wolf(Clone)"));
		string reborn = Object(output, "WolfPlayer(Clone)", 2);
		Assert.Contains("WolfPlayer(Clone) (490.0, 0.0, 472.0)", reborn);
		Assert.Contains("health = 100\n", reborn);
	}

	// J22: Flint fights on while he is hurt, each of the wolf's bites at his top level costing him twice its attack less his
	// defence (10 - 3 = 7 at first), until "You killed the stranger".
	[Fact]
	public void FightingTheWeakHotheadKillsHim()
	{
		string output = Run(PlayerRun.Meet + "click Attack\nframes 300\nobjects Stranger Wolf(Clone)\n" + Repeat("click Attack\nframes 300\n", 12) + "screen\n", 2);
		string flint = Object(output, "Stranger Wolf(Clone)");
		Assert.Contains("creatureName = \"Flint\"", flint);
		Assert.Contains("health = 93\n", flint);
		Assert.Contains("label: You killed the stranger", output.Split("> screen")[1]);
	}

	// J22: Sage, a mild stranger, submits when threatened; threatened again she runs: "The wolf ran away" (a win, once), and
	// she trots off south and is gone.
	[Fact]
	public void ThreatenedTwiceTheMildStrangerSubmitsThenRunsAway()
	{
		string output = Run(PlayerRun.Meet + "click Raise hackles\nframes 250\nscreen\nclick Stand over\nframes 310\n" + Repeat("frames 1\nscreen\n", 20)
			+ "frames 300\nobjects Stranger Wolf(Clone)\n", 7);
		string[] screens = output.Split("> screen");
		Assert.Contains("button: Stand over\n  button: Hold still\n  button: Look away\n  label: Crouch", screens[1]);
		Assert.Contains("label: The wolf ran away", string.Join("", screens, 2, 20));
		// Her leaving counts once as a win.
		Assert.Equal(2, output.Split("event SELF_TE_WIN").Length);
		Assert.Contains("no object named \"Stranger Wolf(Clone)\"", Object(output, "Stranger Wolf(Clone)"));
	}

	// J22: the first submission is met by the stranger holding his ground; the second by an attack with his full force
	// (Ash's 8).
	[Fact]
	public void SubmittingTwiceBringsAFullForceAttack()
	{
		string output = Run(PlayerRun.Meet + "click Roll over\nframes 250\nscreen\nobjects WolfPlayer(Clone)\nclick Crouch\nframes 250\nobjects WolfPlayer(Clone)\n");
		Assert.Contains("button: Crouch\n  label: Hold ground", output.Split("> screen")[1]);
		Assert.Contains("health = 100\n", Object(output, "WolfPlayer(Clone)"));
		Assert.Contains("health = 92\n", Object(output, "WolfPlayer(Clone)", 2));
	}

	// J22: courting offers the right gesture and a decoy; the decoy wins no heart, and a threat makes the dispersal wolf
	// reject the wolf (the lost heart sounds once) and leave.
	[Fact]
	public void TheDecoyWinsNoHeartAndAThreatEndsTheCourtship()
	{
		string output = Run(PlayerRun.Courting + "screen\nclick Beg food\nframes 400\nscreen\nclick Stand tall\nframes 195\n" + Repeat("frames 1\nscreen\n", 20)
			+ "objects Stranger Wolf(Clone)\nframes 400\nobjects Stranger Wolf(Clone)\n");
		string[] screens = output.Split("> screen");
		Assert.Contains("button: Back off\n  button: Stand tall\n  button: Wag tail\n  button: Beg food\n  label: The wolf watches you", screens[1]);
		Assert.Contains("button: Beg food\n  label: Hold still", screens[2]);
		Assert.DoesNotContain("box: \n", screens[2]);
		Assert.Contains("label: The wolf rejected you as a mate", string.Join("", screens, 3, 20));
		Assert.Contains("lastOneShot = <lose heart>", Object(output, "Stranger Wolf(Clone)"));
		Assert.Equal("1", Field(output, "oneShotCount", output.IndexOf("> objects Stranger Wolf(Clone)")));
		Assert.Contains("no object named \"Stranger Wolf(Clone)\"", Object(output, "Stranger Wolf(Clone)", 2));
	}

	// J22, J04: a save with every Ridge Pack member dead (by hand, as the game marks none) still brings a stranger of that
	// pack when the loaded wolf walks in: the pack's random wolf, and the encounter starts with it.
	[Fact]
	public void WithTheResidentPackAllDeadItsRandomWolfComes()
	{
		string dead = "save.strangerWolves=3\n";
		string[] names = { "Ash", "Sage", "Flint" };
		for (int i = 0; i < names.Length; i++)
			dead += "save.strangerWolves." + i + "=SaveGameFacade+StrangerWolf\nsave.strangerWolves." + i + ".packName=Ridge%20Pack\n"
				+ "save.strangerWolves." + i + ".name=" + names[i] + "\nsave.strangerWolves." + i + ".isAlive=False\n";
		string data = Saves(NewDataFolder(), "Pack", Ep1Save.Replace("save.strangerWolves=0\n", dead));
		string output = PlayerRun.Run(PlayerRun.LoadSave + "frames 5\n"
			+ "click Close\nhold Mouse X 1 36\nhold Vertical 1 350\nobjects Stranger Wolf(Clone)\nscreen\n", null, data);
		Assert.DoesNotContain("Exception", output);
		string stranger = Object(output, "Stranger Wolf(Clone)");
		Assert.Contains("creatureName = \"Wolf\"", stranger);
		Assert.Contains("packName = \"Ridge Pack\"", stranger);
		Assert.Contains("window #20 \"\"\n  button: Back away", output.Split("> screen")[1]);
	}

	static string Repeat(string s, int n)
	{
		string r = "";
		for (int i = 0; i < n; i++) r += s;
		return r;
	}
}
