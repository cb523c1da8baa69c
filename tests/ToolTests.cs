using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

// T1-T6: the developer tools in their scenes, started as their user starts them.
public class ToolTests
{
	const string TerrainWork = "AmethystMtn_terrain_work";

	static string[] Screens(string output)
	{
		Assert.DoesNotContain("Exception", output);
		return output.Split("> screen");
	}

	// T1: the camera steps over the 10 x 10 grid, half a second a cell, and each cell's screenshot lands in its row's folder.
	[Fact]
	public void TileRendererWritesOneTileACellIntoItsRowFolders()
	{
		string work = PlayerRun.NewDataFolder();
		try
		{
			string output = PlayerRun.Run("frames 30\nobjects The Camera\nframes 2500\nobjects The Camera\nobjects Terrain\n", "Tree shadow tiles", null, false, null, work);
			Assert.DoesNotContain("Exception", output);
			Assert.Contains("The Camera (300.0, 1000.0, 100.0)", Object(output, "The Camera"));
			Assert.Contains("The Camera (1900.0, 1000.0, 1900.0)", output.Substring(output.LastIndexOf("> objects The Camera")));
			Assert.Contains("Tile set finished", output);
			Assert.Contains("treeMaximumFullLODCount = 1000", Object(output, "Terrain"));
			Assert.Equal(10, Directory.GetDirectories(work).Length);
			for (int i = 0; i < 10; i++)
			{
				string[] tiles = Directory.GetFiles(Path.Combine(work, "Tree_Shadow_Tiles_row" + i));
				Assert.Equal(10, tiles.Length);
				for (int j = 0; j < 10; j++)
				{
					string[] tile = Directory.GetFiles(Path.Combine(work, "Tree_Shadow_Tiles_row" + i), "*_Tree_Shadow_Tile__row" + i + "_column" + j + ".png");
					Assert.Single(tile);
					Assert.Equal(0x89, File.ReadAllBytes(tile[0])[0]);
				}
			}
		}
		finally { Directory.Delete(work, true); }
	}

	// T2: the label tells the connection test's answer (a blocked port's NAT probe changes nothing shown); Retest asks again.
	[Theory]
	[InlineData("PublicIPPortBlocked,LimitedNATPunchthroughSymmetric", "label: Public IP address detected but the port is not connectable from the internet.")]
	[InlineData("LimitedNATPunchthroughSymmetric", "label: Symmetric NAT type, cannot do NAT punchthrough")]
	[InlineData("Error", "label: Unknown problem determining NAT capabilities.")]
	public void NatTesterShowsTheTestsAnswerAndRetests(string status, string label)
	{
		string[] screens = Screens(PlayerRun.Run("frames 2\nscreen\nclick Retest connection\nscreen\n", "Network tester", null, false, null, null, "STANDIN_NAT_STATUS=" + status));
		Assert.Contains(label, screens[1]);
		Assert.Contains("button: Retest connection", screens[1]);
		Assert.Contains("Redoing connection test", screens[1]);
		Assert.Contains(label, screens[2]);
	}

	// T3: the quality toolbar sets the engine's level and the landscape's preset; shadows and fancy water are offered only
	// where the preset has them, and a lower level takes the water back; Options hides and shows the demo.
	[Fact]
	public void LandscapeQualityDemoSetsQualityShadowsAndWater()
	{
		string output = PlayerRun.Run("frames 3\nscreen\nclick Beautiful\nclick Enable Shadows\nclick Enable Fancy Water\nscreen\n"
			+ "objects Sun\nobjects Main Camera\nobjects QualitySettings\nobjects Water Features\nclick Good\nscreen\nobjects Water Features\n"
			+ "key Options\nscreen\nkey Options\nscreen\n", TerrainWork);
		string[] screens = Screens(output);
		Assert.Contains("toolbar: [Fastest] Fast Simple Good Beautiful Fantastic", screens[1]);
		Assert.DoesNotContain("toggle [ ] Enable", screens[1]);
		Assert.Contains("toolbar: Fastest Fast Simple Good [Beautiful] Fantastic\ntoggle [x] Enable Shadows\ntoggle [x] Enable Fancy Water", screens[2]);
		Assert.Contains("shadows = Soft", screens[2]);
		Assert.Contains("farClipPlane = 2000", screens[2]);
		Assert.Contains("renderingPath = DeferredLighting", screens[2]);
		Assert.Contains("currentLevel = Beautiful", screens[2]);
		Assert.Contains("currentMode = 1", screens[2]);
		Assert.Contains("toggle [x] Enable Shadows\nlabel", screens[3]);
		Assert.DoesNotContain("Fancy Water", screens[3]);
		Assert.Contains("currentMode = 0", screens[3]);
		Assert.DoesNotContain("toolbar", screens[4]);
		Assert.Contains("toolbar: Fastest Fast Simple [Good] Beautiful Fantastic", screens[5]);
	}

	// T4: Weather and the day-time toolbar set the sun, light and rain of the location; the location toolbar marks the
	// loaded one and loads each of the three terrain work scenes, whose time of day starts in the afternoon for their own location.
	[Fact]
	public void TimeOfDayDemoSetsTimeAndWeatherAndLoadsTheLocations()
	{
		string output = PlayerRun.Run("frames 3\nscreen\nclick Weather\nclick dusk\nframes 200\nscreen\nobjects Sun\nobjects FX_Rain\n"
			+ "click SloughCreek\nframes 200\nscreen\nobjects Sun\nobjects TimeOfDayManager\nclick SloughCreekSnow\nobjects TimeOfDayManager\n"
			+ "click AmethystMtn\nobjects TimeOfDayManager\n", TerrainWork);
		string[] screens = Screens(output);
		Assert.Contains("toggle [ ] Weather\ntoolbar: dawn [afternoon] dusk midnight\ntoolbar: [AmethystMtn] SloughCreek SloughCreekSnow", screens[1]);
		Assert.Contains("toggle [x] Weather\ntoolbar: dawn afternoon [dusk] midnight", screens[2]);
		Assert.Contains("Sun (0.0, 0.0, 0.0) tag Untagged layer 0 rotation (10.0, 225.0, 0.0)", screens[2]);
		Assert.Contains("intensity = 0.25", screens[2]);
		Assert.Contains("emit = True", screens[2]);
		Assert.Contains("toggle [ ] Weather\ntoolbar: dawn [afternoon] dusk midnight\ntoolbar: AmethystMtn [SloughCreek] SloughCreekSnow", screens[3]);
		Assert.Contains("rotation (50.0, 20.0, 0.0)", screens[3]);
		Assert.Contains("intensity = 0.5\n", screens[3]);
		MatchCollection locations = Regex.Matches(screens[3], "levelLocation = (\\w+)");
		Assert.Equal(3, locations.Count);
		Assert.Equal("SloughCreek", locations[0].Groups[1].Value);
		Assert.Equal("SloughCreekSnow", locations[1].Groups[1].Value);
		Assert.Equal("AmethystMtn", locations[2].Groups[1].Value);
	}

	// J39, standalone: Escape opens Game Settings; the draw distance slider reaches the camera and the trees, Good offers the
	// shadows toggle, which casts the sun's shadows and is saved on Done.
	[Fact]
	public void GameSettingsWindowSetsDrawDistanceAndSavesShadows()
	{
		string data = PlayerRun.NewDataFolder();
		string output = PlayerRun.Run("frames 3\nkey escape\nscreen\nclick Good\nslide 1 700\nclick Enable Shadows\nobjects Terrain\nobjects Main Camera\nobjects Sun\n"
			+ "click Done\nscreen\n", TerrainWork, data);
		string[] screens = Screens(output);
		Assert.DoesNotContain("toggle [ ] Enable Shadows", screens[1]);
		Assert.Contains("window #6 \"Game Settings\"\n  toolbar: [Fastest]", screens[1]);
		Assert.Contains("treeDistance = 700\n", screens[1]);
		Assert.Contains("castShadows = True", screens[1]);
		Assert.Contains("farClipPlane = 700\n", screens[1]);
		Assert.Contains("shadows = Soft", screens[1]);
		Assert.DoesNotContain("Game Settings", screens[2]);
		Assert.Contains("s\tEnable Shadows\tTrue", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
	}

	// T5: the counter shows nothing until its first half second is up, then the averaged rate and the fixed step.
	[Fact]
	public void FramerateCounterShowsTheAveragedRateEachHalfSecond()
	{
		string[] screens = Screens(PlayerRun.Run("frames 20\nscreen\nframes 10\nscreen\n", TerrainWork));
		Assert.Contains("label: \n", screens[1]);
		Assert.Contains("label: 50.0 | .020", screens[2]);
	}

	// T6: outside the editor the teleports remove themselves, Jump leaves the wolf where it is and keypad 4 does not fell it.
	[Fact]
	public void EditorDebugPathsDoNothingOutsideTheEditor()
	{
		string output = PlayerRun.Run(PlayerRun.Flyby + "click Close\nobjects Teleports\nkey Jump\nkey [4]\nframes 5\nobjects WolfPlayer(Clone)\n");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("no object named \"Teleports\"", output);
		string wolf = Object(output, "WolfPlayer(Clone)");
		Assert.Contains("WolfPlayer(Clone) (500.0, 0.0, 500.0)", wolf);
		Assert.Contains("lastOneShot = null", wolf);
	}

	// T6 in the editor: Jump takes the wolf to each teleport point in turn and wraps after the last.
	[Fact]
	public void InTheEditorJumpCyclesTheTeleportPoints()
	{
		string wolf = "objects WolfPlayer(Clone)\n";
		string output = PlayerRun.Run(PlayerRun.Flyby + "click Close\nkey Jump\n" + wolf + "key Jump\n" + wolf + "key Jump\n" + wolf, null, null, true);
		Assert.DoesNotContain("Exception", output);
		MatchCollection at = Regex.Matches(output, "\nWolfPlayer\\(Clone\\) \\(([^)]*)\\)");
		Assert.Equal("300.0, 0.0, 400.0", at[0].Groups[1].Value);
		Assert.Equal("700.0, 0.0, 450.0", at[1].Groups[1].Value);
		Assert.Equal("300.0, 0.0, 400.0", at[2].Groups[1].Value);
	}
}
