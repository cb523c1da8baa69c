using System;
using System.Diagnostics;
using System.IO;

// Runs the player program (stubs/Player) as a user runs it: a script of commands, a level, a data folder of its own.
public static class PlayerRun
{
	// From the main menu a new game into the first map, up to its opening dialog; then past the dialog and the flyby.
	public const string NewGame = "frames 3\nclick Single Player\nclick New Game\ntype Grey\nkey return\nframes 10\n";
	public const string Flyby = NewGame + "click OK\nkey space\nframes 200\n";

	public static string NewDataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// editor: as in the editor, where the game's debug keys work; graphicsCard: "vendor|device name" of another card; seed: Random's.
	public static string Run(string script, string level = null, string dataFolder = null, bool editor = false, string graphicsCard = null, int seed = 1)
	{
		string dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
		string scriptFile = Path.GetTempFileName();
		File.WriteAllText(scriptFile, script);
		var info = new ProcessStartInfo("dotnet");
		info.ArgumentList.Add(dll);
		if (level != null) { info.ArgumentList.Add("--level"); info.ArgumentList.Add(level); }
		info.ArgumentList.Add(scriptFile);
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.Environment["STANDIN_DATA"] = dataFolder ?? NewDataFolder();
		info.Environment["STANDIN_SEED"] = seed.ToString();
		if (editor) info.Environment["STANDIN_EDITOR"] = "1";
		if (graphicsCard != null) info.Environment["STANDIN_GRAPHICS"] = graphicsCard;
		using (var p = Process.Start(info))
		{
			var err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(output); }
			File.Delete(scriptFile);
			return output + err.Result;
		}
	}
}
