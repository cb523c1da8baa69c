using System;
using Xunit;

// J16, J31, J32 in the first map, reached from New Game: the follow camera, the HUD and the name tag.
// The wolf stands at (500, 0, 500) facing +z, flat ground behind it rising ahead; after the flyby the camera is 3 behind it.
public class CameraHudTests
{
	// J16: CameraZoom pulls the camera in, Orbit Toggle lets Camera Orbit swing it round the wolf, f puts it back behind,
	// Head Cam moves it to the head (lifted 0.4 above the ground) and back.
	[Fact]
	public void CameraZoomsOrbitsResetsAndTakesTheHeadView()
	{
		string[] parts = PlayerRun.Run(PlayerRun.Flyby + "hold CameraZoom 1 20\nobjects Cameras\nhold Camera Orbit 1 45\nobjects Cameras\n"
			+ "key Orbit Toggle\nhold Camera Orbit 1 45\nobjects Cameras\nkey f\nobjects Cameras\nkey Head Cam\nobjects Cameras\nkey Head Cam\nobjects Cameras\n").Split("> objects Cameras");
		Assert.DoesNotContain("Exception", string.Join("", parts));
		Assert.Contains("Cameras (500.0, 1.1, 497.4)", parts[1]);
		Assert.Contains("Cameras (500.0, 1.1, 497.4)", parts[2]);
		Assert.Contains("Cameras (498.1, 1.1, 498.2)", parts[3]);
		Assert.Contains("Cameras (500.0, 1.1, 497.4)", parts[4]);
		Assert.Contains("Cameras (500.0, 0.4, 500.0)", parts[5]);
		Assert.Contains("Cameras (500.0, 1.1, 497.4)", parts[6]);
	}

	// The camera's height is taken from the ground under it, 1 to 3 above by zoom: the wheel stops at 30 and 1 away on the
	// flat behind the wolf, and swung round to the rising ground north of it, at full zoom it stays 3 above that slope.
	[Fact]
	public void ZoomStopsAtItsLimitsAndTheHeightFollowsTheGroundUnderTheCamera()
	{
		string[] parts = PlayerRun.Run(PlayerRun.Flyby + "hold Mouse ScrollWheel -1 40\nobjects Cameras\nhold Mouse ScrollWheel 1 40\nobjects Cameras\n"
			+ "key Orbit Toggle\nhold Camera Orbit 1 177\nhold Mouse ScrollWheel -1 40\nobjects Cameras\n").Split("> objects Cameras");
		Assert.Contains("Cameras (500.0, 3.0, 470.0)", parts[1]);
		Assert.Contains("Cameras (500.0, 1.0, 499.0)", parts[2]);
		Assert.Contains("Cameras (500.3, 3.7, 530.0)", parts[3]);
	}

	// J31: the HUD shows the wolf's name, full health and energy meters and the experience; the prey panel, with nothing
	// targeted, slides out by its offset over a second, its elements forwarding their mouse events to it.
	[Fact]
	public void HudShowsNameMetersAndExperienceAndHidesThePreyPanel()
	{
		string[] parts = PlayerRun.Run(PlayerRun.NewGame + "objects Prey Data\nframes 60\nobjects Prey Data\nobjects Prey Name\n"
			+ "click OK\nkey space\nframes 200\nscreen\n").Split(new string[] { "> frames 60", "> screen" }, StringSplitOptions.None);
		Assert.DoesNotContain("Prey Data (0.0, 0.0, 0.0)", parts[0]);
		Assert.DoesNotContain("Prey Data (0.0, 1.0, 0.0)", parts[0]);
		Assert.Contains("Prey Data (0.0, 1.0, 0.0)", parts[1]);
		Assert.Contains("  DraggableGUIElement", parts[1]);
		Assert.Contains("target = <Prey Data>", parts[1]);
		Assert.Contains("guitext Wolf Displays: Grey", parts[2]);
		Assert.Contains("guitexture Health Meter: newhealth0010", parts[2]);
		Assert.Contains("guitexture Energy Meter: newstrength0010", parts[2]);
		Assert.Contains("guitext Experience: 0", parts[2]);
	}

	// The meters follow the wolf's physiology: two leaps spend a third of its energy, six minutes on the move cost six
	// health points, and the health meter drops a step while the energy comes back to full.
	[Fact]
	public void MetersFollowEnergySpentOnLeapsAndHealthLostOnTheMove()
	{
		string[] screens = PlayerRun.Run(PlayerRun.Flyby + "key Leap\nframes 100\nkey Leap\nframes 100\nscreen\nhold Vertical 1 18500\nscreen\n").Split("> screen");
		Assert.Contains("Health Meter: newhealth0010 ", screens[1]);
		Assert.Contains("Energy Meter: newstrength007 ", screens[1]);
		Assert.Contains("Health Meter: newhealth009 ", screens[2]);
		Assert.Contains("Energy Meter: newstrength0010 ", screens[2]);
	}

	// J32: Player Info Toggle shows the wolf's name above it, and hides it again.
	[Fact]
	public void PlayerInfoToggleShowsAndHidesTheNameTag()
	{
		string[] screens = PlayerRun.Run(PlayerRun.Flyby + "screen\nkey Player Info Toggle\nscreen\nkey Player Info Toggle\nscreen\n").Split("> screen");
		Assert.DoesNotContain("label: Grey", screens[1]);
		Assert.Contains("label: Grey", screens[2]);
		Assert.DoesNotContain("label: Grey", screens[3]);
	}
}
