using Xunit;

// T7: the GUI sample scripts in their own scene, driven through the player.
public class GuiSamplesTests
{
	[Fact]
	public void SelectorSwitchesSamplesAndTheirControlsReact()
	{
		string output = PlayerRun.Run("screen\nclick Layout\nclick TextFields\nclick Sliders\ntype 1 hello\nslide 2 0.5\nscreen\n", "GUI samples");
		string[] parts = output.Split("> screen");
		Assert.Contains("toggle [ ] Layout", parts[1]);
		Assert.DoesNotContain("I'm So Square", parts[1]);
		Assert.Contains("toggle [x] Layout", parts[2]);
		Assert.Contains("button: I'm So Square", parts[2]);
		Assert.Contains("field #1: \"hello\"", parts[2]);
		Assert.Contains("0.5 (0..1)", parts[2]);
	}
}
