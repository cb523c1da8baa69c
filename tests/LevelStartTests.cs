using System;
using System.Globalization;
using System.IO;
using Xunit;

// J13, J40, J41, J43: from New Game on the main menu into the first map, its opening dialog, flyby, keyboard legend, help text and tutorials.
public class LevelStartTests
{
	const string NewGame = PlayerRun.NewGame;
	const string Flyby = PlayerRun.Flyby;

	// The position that "objects NAME" prints for an object.
	static float[] Position(string output, string name)
	{
		int at = output.IndexOf("\n" + name + " (") + name.Length + 3;
		string[] xyz = output.Substring(at, output.IndexOf(')', at) - at).Split(',');
		return new float[] { float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture) };
	}

	static float DistanceToWolf(string output)
	{
		float[] c = Position(output, "Cameras");
		return (float)Math.Sqrt((c[0] - 500) * (c[0] - 500) + (c[2] - 500) * (c[2] - 500));
	}

	// J13: the wolf is spawned at WolfPlayerSpawn, the camera waits at "Cam Start Pos" under dialog 0, OK starts the flyby, space ends it at the wolf.
	[Fact]
	public void NewGameSpawnsTheWolfAndTheOpeningDialogLeadsIntoTheFlyby()
	{
		string[] parts = PlayerRun.Run(NewGame + "frames 100\nscreen\nobjects WolfPlayer(Clone)\nobjects Cameras\nclick OK\nframes 50\nobjects Cameras\n"
			+ "key space\nframes 300\nobjects Cameras\nobjects UI Camera\nobjects Compass Camera\n").Split(new string[] { "> click OK", "> key space" }, StringSplitOptions.None);
		Assert.DoesNotContain("Exception", parts[0] + parts[1] + parts[2]);
		Assert.Contains("label: Welcome to Amethyst Mountain", parts[0]);
		Assert.Contains("button: OK", parts[0]);
		Assert.Contains("WolfPlayer(Clone) (500.0, 0.0, 500.0)", parts[0]);
		Assert.Contains("  WolfWalker", parts[0]);
		Assert.Contains("Cameras (300.0, 60.0, 300.0)", parts[0]);
		// Under way: left the start, still far off; after space it ends beside the wolf and brings the HUD cameras forward.
		Assert.DoesNotContain("Cameras (300.0, 60.0, 300.0)", parts[1]);
		Assert.True(DistanceToWolf(parts[1]) > 100);
		Assert.True(DistanceToWolf(parts[2]) < 5);
		Assert.Contains("depth = 50", parts[2].Substring(parts[2].IndexOf("UI Camera")));
		Assert.Contains("depth = 10", parts[2].Substring(parts[2].IndexOf("Compass Camera")));
	}

	// J40, J41: closing dialog 0 opens the keyboard legend; More Help shows the help text, Escape returns, Close shuts it, the Help key toggles it.
	[Fact]
	public void LegendOpensAfterTheOpeningDialogAndLeadsToTheHelpText()
	{
		string[] screens = PlayerRun.Run(Flyby + "screen\nclick More Help\nscreen\nkey escape\nscreen\nclick Close\nscreen\nkey Help\nscreen\nkey Help\nscreen\n").Split("> screen");
		Assert.Contains("window #33 \"Basic Keyboard Controls\"", screens[1]);
		Assert.Contains("button: More Help", screens[1]);
		Assert.Contains("window #4 \"Controls & Interface Help\"", screens[2]);
		Assert.Contains("Help: the keyboard controls.", screens[2]);
		Assert.DoesNotContain("window #33", screens[2]);
		Assert.Contains("window #33", screens[3]);
		Assert.DoesNotContain("window #4 ", screens[3]);
		Assert.DoesNotContain("window #33", screens[4]);
		Assert.Contains("box: Press \"?\"", screens[4]);
		Assert.Contains("window #33", screens[5]);
		Assert.DoesNotContain("window #33", screens[6]);
	}

	// J43: the legend's timed tutorials, compass at 90 s for 15 s and resting at 240 s until its button closes it.
	[Fact]
	public void TimedTutorialsShowAtTheirTimesAndGo()
	{
		string[] screens = PlayerRun.Run(Flyby + "key Help\nframes 4200\nscreen\nframes 100\nscreen\nframes 760\nscreen\nframes 6800\nscreen\nclick OK\nscreen\n").Split("> screen");
		Assert.DoesNotContain("window #42", screens[1]);
		Assert.Contains("label: Your Compass", screens[2]);
		Assert.DoesNotContain("window #42", screens[3]);
		Assert.Contains("label: Resting", screens[4]);
		Assert.DoesNotContain("window #42", screens[5]);
	}

	// With "Show Tutorials" off, dialog 0 starts only the flyby: no legend, no hint, no timed tutorials.
	[Fact]
	public void WithTutorialsOffTheOpeningDialogStartsOnlyTheFlyby()
	{
		string data = PlayerRun.NewDataFolder();
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "s\tShow Tutorials\tFalse\n");
		string output = PlayerRun.Run(Flyby + "objects Cameras\nframes 4600\nscreen\n", null, data);
		Assert.True(DistanceToWolf(output) < 5);
		Assert.DoesNotContain("window #33", output);
		Assert.DoesNotContain("window #42", output);
		Assert.DoesNotContain("Press \"?\"", output);
	}
}
