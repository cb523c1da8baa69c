using System;
using System.Diagnostics;
using System.IO;

// Runs the player program (stubs/Player) as a user runs it: a script of commands, a level, a data folder of its own.
public static class PlayerRun
{
	// From the main menu a new game into the first map, up to its opening dialog; then past the dialog and the flyby.
	public const string NewGame = "frames 3\nclick Single Player\nclick New Game\ntype Grey\nkey return\nframes 10\n";
	public const string Flyby = NewGame + "click OK\nkey space\nframes 200\n";
	// From the main menu the first map's saved game (the only one in the data folder) loaded, past its opening dialog.
	public const string LoadSave = "frames 3\nclick Single Player\nclick Amethyst Mountain\nclick Load\nframes 10\nclick OK\nkey space\n";
	// With seed 1 (StrangerTests): past the legend, turned south into the stranger area and met by Ash at the arena.
	public const string Play = Flyby + "click Close\n";
	public const string Meet = Play + "hold Mouse X 1 36\nhold Vertical 1 350\n";
	// After running off the wolf trots out of the area to the north; turned south it walks back into the next encounter.
	public const string Again = "frames 350\nhold Mouse X 1 35\nhold Vertical 1 250\n";
	// Two meetings with Ash, the hint that follows them, Rowan, and then Willow, a dispersal female, offering courtship.
	public const string Courting = Meet + "click Flee\n" + Again + "click Flee\nframes 350\nclick OK\nhold Mouse X 1 35\nhold Vertical 1 250\n"
		+ "click Back away\n" + Again;
	// Courted to a mate, named Luna, and the arena left; the wolf then trots back north with the mate behind it.
	public const string Mated = Courting + "click Wag tail\nframes 500\nclick Sniff noses\nframes 500\nclick Play bow\nframes 500\nclick Beg food\n"
		+ "frames 500\nclick Beg food\nframes 500\nscreen\ntype Luna\nclick Leave Arena\nhold Mouse X 1 36\nhold Vertical 1 300\n";

	// A plain first-episode save: Grey at the spawn with full meters.
	public const string Ep1Save = "save=SaveGameFacade\nsave.pcData=SaveGameFacade+PCData\nsave.pcData.wolf=SaveGameFacade+Wolf\nsave.pcData.wolf.name=Grey\n"
		+ "save.pcData.wolf.location=UnityEngine.Vector3\nsave.pcData.wolf.location.x=500\nsave.pcData.wolf.location.z=500\n"
		+ "save.pcData.wolf.rotation=UnityEngine.Quaternion\nsave.pcData.wolf.rotation.w=1\nsave.pcData.wolf.health=100\nsave.pcData.wolf.energy=100\n"
		+ "save.pcData.wolf.size=1\nsave.pcData.stats=RuntimeWolfStats\nsave.carcasses=0\nsave.strangerWolves=0\n";

	public static string NewDataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// editor: as in the editor, where the game's debug keys work; graphicsCard: "vendor|device name" of another card;
	// workFolder: the folder the player runs in; env: more settings as "NAME=value".
	public static string Run(string script, string level = null, string dataFolder = null, bool editor = false, string graphicsCard = null,
		string workFolder = null, params string[] env)
	{
		using (var p = Start(script, level, dataFolder, editor, graphicsCard, workFolder, env))
		{
			var err = p.StandardError.ReadToEndAsync();
			string output = p.StandardOutput.ReadToEnd();
			if (!p.WaitForExit(120000)) { p.Kill(true); throw new TimeoutException(output); }
			File.Delete(p.StartInfo.ArgumentList[p.StartInfo.ArgumentList.Count - 1]);
			return output + err.Result;
		}
	}

	// Starts the player in the background (a second run beside it shares the machine's files, e.g. the master server's).
	public static Process Start(string script, string level = null, string dataFolder = null, bool editor = false, string graphicsCard = null,
		string workFolder = null, params string[] env)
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
		info.Environment["STANDIN_SEED"] = "1";
		if (editor) info.Environment["STANDIN_EDITOR"] = "1";
		if (graphicsCard != null) info.Environment["STANDIN_GRAPHICS"] = graphicsCard;
		if (workFolder != null) info.WorkingDirectory = workFolder;
		foreach (string e in env) info.Environment[e.Substring(0, e.IndexOf('='))] = e.Substring(e.IndexOf('=') + 1);
		return Process.Start(info);
	}

	// The data folder with these saves in it, each "name", "text".
	public static string Saves(string data, params string[] namesAndTexts)
	{
		Directory.CreateDirectory(Path.Combine(data, "Saves"));
		for (int i = 0; i < namesAndTexts.Length; i += 2)
			File.WriteAllText(Path.Combine(data, "Saves", namesAndTexts[i] + ".wolfquest"), namesAndTexts[i + 1]);
		return data;
	}

	// What "objects NAME" printed for the n-th such command.
	public static string Object(string output, string name, int n = 1)
	{
		int at = -1;
		for (int i = 0; i < n; i++) at = output.IndexOf("> objects " + name + "\n", at + 1);
		int end = output.IndexOf("\n> ", at + 1);
		return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
	}

	// The value of "name = value" in the first object print after at.
	public static string Field(string output, string name, int at = 0)
	{
		int start = output.IndexOf("    " + name + " = ", at) + name.Length + 7;
		return output.Substring(start, output.IndexOf('\n', start) - start).Trim();
	}
}
