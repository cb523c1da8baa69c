using System;
using Xunit;

// J17, J34, J44, J45, J46: the first map's scent view, time of day and weather, graphics detection, water and render-on-enter areas.
public class EnvironmentTests
{
	const string Map = PlayerRun.Flyby + "click Close\n";

	// The lines that "objects NAME" prints for one object, up to the next command.
	static string Object(string output, string name)
	{
		int at = Math.Max(output.IndexOf("\n" + name + " ("), output.IndexOf("\n" + name + " [inactive] ("));
		Assert.True(at >= 0, name + " not printed");
		int end = output.IndexOf("\n> ", at);
		return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
	}

	// J17: Scent Toggle puts the camera rig at the wolf's eyes, tilted down, with the scent cameras and the scent box on; again, back.
	[Fact]
	public void ScentToggleSwitchesTheScentView()
	{
		string[] parts = PlayerRun.Run(Map + "key Scent Toggle\nframes 5\nobjects Scent Camera\nobjects Cameras\nscreen\n"
			+ "key Scent Toggle\nframes 5\nobjects Scent Camera\nobjects Cameras\nscreen\n").Split("> key Scent Toggle");
		Assert.DoesNotContain("Exception", parts[1] + parts[2]);
		Assert.Contains("Scent Camera (500.0, 0.4, 500.0) tag Untagged layer 0 rotation (25.0, 0.0, 0.0)\n  Transform\n  Camera\n", parts[1]);
		Assert.Contains("Cameras (500.0, 0.4, 500.0) tag Untagged layer 0 rotation (25.0, 0.0, 0.0)", parts[1]);
		Assert.Contains("box: \n", parts[1]);
		Assert.Contains("  Camera [disabled]", Object(parts[2], "Scent Camera"));
		Assert.Contains("rotation (0.0, 0.0, 0.0)", Object(parts[2], "Cameras"));
		Assert.DoesNotContain("Cameras (500.0, 0.4, 500.0)", parts[2]);
		Assert.DoesNotContain("box: \n", parts[2]);
	}

	// J34: the afternoon sun and fog at the start; the weather brings rain at the camera, a dimmer sun, colour correction
	// and "No Scent" in the scent view; when it clears the light and the camera's own curves come back and the correction goes off.
	[Fact]
	public void RainComesAndGoesWithItsLightAndColourCorrection()
	{
		string script = Map + "key Scent Toggle\n";
		for (int i = 0; i < 6; i++) script += "frames 1500\nobjects Precipitation\nobjects Sun\nobjects Main Camera\nobjects RenderSettings\nscreen\n";
		string[] chunks = PlayerRun.Run(script).Split("> frames 1500");
		Assert.DoesNotContain("Exception", string.Join("", chunks));
		// Amethyst Mountain turns the afternoon heading 200 by 180 - 225; elevation 50.
		Assert.Contains("Sun (0.0, 0.0, 0.0) tag Untagged layer 0 rotation (50.0, 155.0, 0.0)", chunks[1]);
		Assert.Contains("color = RGBA(1.000, 1.000, 1.000, 1.000)\n    intensity = 0.5\n    shadowStrength = 1\n", chunks[1]);
		Assert.Contains("fogColor = RGBA(0.800, 0.800, 0.800, 1.000)", chunks[1]);
		Assert.Contains("ambientLight = RGBA(0.400, 0.400, 0.400, 1.000)", chunks[1]);
		Assert.Contains("ColorCorrectionCurves [disabled]", chunks[1]);
		Assert.Contains("WeatherHelper [disabled]", chunks[1]);
		int rain = Array.FindIndex(chunks, c => c.Contains("isWeather = True"));
		Assert.True(rain > 1);
		Assert.Contains("Precipitation (500.0, 0.4, 500.0)", chunks[rain]);
		Assert.Contains("color = RGBA(0.750, 0.750, 0.750, 1.000)\n    intensity = 0.25\n", chunks[rain]);
		Assert.Contains("ambientLight = RGBA(0.300, 0.300, 0.300, 1.000)", chunks[rain]);
		Assert.Contains("  ColorCorrectionCurves\n    redChannel = curve (0, 0) (1, 0.8)\n", chunks[rain]);
		Assert.Contains("box: No Scent", chunks[rain]);
		int clear = Array.FindIndex(chunks, rain, c => c.Contains("isWeather = False"));
		Assert.True(clear > rain);
		Assert.Contains("color = RGBA(1.000, 1.000, 1.000, 1.000)\n    intensity = 0.5\n", chunks[clear]);
		Assert.Contains("ColorCorrectionCurves [disabled]\n    redChannel = curve (0, 0) (1, 1)\n", chunks[clear]);
		Assert.Contains("rotation (50.0, 155.0, 0.0)", Object(chunks[clear], "Sun"));
	}

	// J44: this machine's card counts as modern: the full terrain, with the settings window's quality (Good) applied at start.
	[Fact]
	public void ModernCardKeepsTheFullTerrain()
	{
		string output = PlayerRun.Run(PlayerRun.NewGame + "objects Terrain\nobjects Terrain Reduced\nobjects Main Camera\n");
		Assert.Contains("Modern graphics card detected", output);
		string terrain = Object(output, "Terrain");
		Assert.DoesNotContain("[inactive]", terrain);
		Assert.Contains("treeDistance = 1500", terrain);
		Assert.Contains("heightmapPixelError = 20", terrain);
		Assert.Contains("Terrain Reduced [inactive]", output);
		Assert.Contains("farClipPlane = 1500", Object(output, "Main Camera"));
	}

	// J44 rules: a card is slow when its vendor's list names part of the device name; slow cards get the reduced terrain.
	[Theory]
	[InlineData("Intel|Intel GMA 950", true)]
	[InlineData("NVIDIA Corporation|GeForce FX 5200", true)]
	[InlineData("ATI Technologies Inc.|Radeon X300 SE", true)]
	[InlineData("ATI Technologies Inc.|Radeon HD 4850", false)]
	[InlineData("NVIDIA Corporation|Intel GMA 950", false)]
	public void SlowCardsGetTheReducedTerrain(string card, bool slow)
	{
		string output = PlayerRun.Run(PlayerRun.NewGame + "objects Terrain\nobjects Terrain Reduced\n", graphicsCard: card);
		Assert.Contains(slow ? "Old or slow graphics card detected" : "Modern graphics card detected", output);
		Assert.Equal(slow, Object(output, "Terrain").Contains("[inactive]"));
		Assert.Equal(!slow, Object(output, "Terrain Reduced").Contains("[inactive]"));
	}

	// J45: the wolf starts in the creek: the replacement water stands in for the creek's own surface, which the manager
	// gave its simple material; the creek's sound reaches as far as where the wolf came in.
	[Fact]
	public void WolfInTheCreekGetsTheReplacementWater()
	{
		string output = PlayerRun.Run(PlayerRun.NewGame + "objects Creek\nobjects Flowing Water(Clone)\n");
		string creek = Object(output, "Creek");
		Assert.Contains("Renderer\n    enabled = False\n    sharedMaterial = <fancyWaterSimple>", creek);
		Assert.Contains("isActive = True", creek);
		Assert.Contains("isRendererEnabled = False", creek);
		Assert.Contains("maxDistance = 5\n", creek);
		Assert.Contains("Water [disabled]\n    m_WaterMode = Simple", creek);
		Assert.Contains("Flowing Water(Clone) (500.0, 0.0, 505.0)", output);
	}

	// J46: the logs around the wolf are drawn; the beaver dam, away from it, stays hidden.
	[Fact]
	public void OnlyAreasTheWolfIsInAreDrawn()
	{
		string output = PlayerRun.Run(PlayerRun.NewGame + "objects Log\nobjects Log Pile\nobjects Beaver Dam\n");
		Assert.Contains("enabled = True", Object(output, "Log"));
		Assert.Contains("enabled = True", Object(output, "Log Pile"));
		Assert.Contains("Renderer\n    enabled = False", Object(output, "Beaver Dam"));
	}
}
