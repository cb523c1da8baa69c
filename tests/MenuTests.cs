using Xunit;

// J01: the main menu of level 0, as the player starts it.
public class MenuTests
{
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
}
