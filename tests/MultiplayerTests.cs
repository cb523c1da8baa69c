using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using Xunit;

// J05-J12: the lexicon bundle, rules, lobby, settings, hosting, joining, the session and chat; the sign-in and the
// master server are the stand-ins on this machine.
public class MultiplayerTests
{
	// Into multiplayer, past the rules, to the lobby.
	const string Lobby = "frames 3\nclick Multiplayer\nclick Join Game\nclick Accept\n";
	// A new open game on Amethyst Mountain with lexicon chat, the form filled by a known account.
	const string Settings = Lobby + "click New Open Game\n";
	const string HostForm = Settings + "click Lexicon Chat\nclick Amethyst Mountain\ntype 2 Wolfden\n";
	public const string Host = HostForm + "type 3 Ranger\ntype 4 howl2009\nclick Start Game\nframes 100\n";

	static string MasterServer() { return "STANDIN_MASTER_SERVER=" + Path.Combine(PlayerRun.NewDataFolder(), "masterserver.txt"); }

	// Runs a host in the background until its game is listed, then a second run beside it; the host's output after.
	static string[] HostAndJoin(string host, string join)
	{
		string master = MasterServer(), file = master.Substring(master.IndexOf('=') + 1);
		using (var p = PlayerRun.Start(host + "frames 100000\n", null, null, false, null, null, master))
		{
			for (int i = 0; i < 300 && !(File.Exists(file) && File.ReadAllText(file).Length > 0); i++) Thread.Sleep(50);
			string joined = PlayerRun.Run(join, null, null, false, null, null, master);
			p.Kill(true);
			return new string[] { joined, p.StandardOutput.ReadToEnd() };
		}
	}

	// J05, J03 in multiplayer, J06, J07: the bundle's rules before the lobby, its buttons, the settings' choices.
	[Fact]
	public void BundleRulesLobbyAndSettings()
	{
		string[] screens = PlayerRun.Run("frames 3\nclick Multiplayer\nclick Join Game\nscreen\nclick Accept\nscreen\nclick New Open Game\nscreen\n"
			+ "click Go Back\nclick Multiplayer\nclick Join Game\nclick Decline\nscreen\n").Split("> screen");
		Assert.Contains("Lexicon last updated: 2009-06-01", screens[0]);
		Assert.Contains("window #12 \"Multiplayer Rules\"", screens[1]);
		Assert.Contains("label: Rules of the multiplayer games:", screens[1]);
		Assert.DoesNotContain("window #12", screens[2]);
		foreach (string b in new string[] { "New Open Game", "New Private Game", "Join Open Game", "Join Private Game", "Back to Start Menu" })
			Assert.Contains("button: " + b, screens[2]);
		Assert.Contains("grid: Dawn [Afternoon] Dusk Midnight", screens[3]);
		Assert.Contains("button: Lexicon Chat\n", screens[3]);
		Assert.Contains("button: Slough Creek with Snowpack", screens[3]);
		// Declined rules close the lobby at once: the start menu is back.
		Assert.Contains("button: Single Player", screens[4]);
		Assert.DoesNotContain("window #9", screens[4]);
	}

	// J06: the rules window in front takes the mouse; the lobby behind it answers only once the rules are accepted.
	[Fact]
	public void RulesInFrontMustBeAnsweredBeforeTheLobby()
	{
		string[] screens = PlayerRun.Run("frames 3\nclick Multiplayer\nclick Join Game\nclick New Open Game\nscreen\nclick Accept\nclick New Open Game\nscreen\n").Split("> screen");
		Assert.Contains("nothing took the click on \"New Open Game\"", screens[0]);
		Assert.Contains("window #12 \"Multiplayer Rules\"", screens[1]);
		Assert.Contains("label: Choose a location in Yellowstone to play in", screens[2]);
	}

	// J05: a bundle that cannot be had, one still coming, and one that names its chat type.
	[Fact]
	public void LexiconMissingLoadingOrLockingTheChatType()
	{
		string screen = "click New Open Game\nscreen\n";
		Assert.Contains("label: Lexicon not loaded. Can't start multiplayer game.",
			PlayerRun.Run(Lobby + screen, null, null, false, null, null, "STANDIN_LEXICON_URL=file:///nonexistent/"));
		var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		silent.Start();
		Assert.Contains("label: Looking for online lexicon. Please wait...",
			PlayerRun.Run(Lobby + screen, null, null, false, null, null, "STANDIN_LEXICON_URL=http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port + "/"));
		silent.Stop();
		string data = PlayerRun.NewDataFolder(), host = PlayerRun.NewDataFolder();
		PlayerRun.Run("frames 1\n", null, data);
		string bundle = Directory.GetFiles(Path.Combine(data, "lexicon-host"))[0], copy = Path.Combine(host, Path.GetFileName(bundle));
		File.Copy(bundle, copy);
		using (ZipArchive zip = ZipFile.Open(copy, ZipArchiveMode.Update))
		{
			zip.GetEntry("RemoteLexicon.prefab").Delete();
			using (var w = new StreamWriter(zip.CreateEntry("RemoteLexicon.prefab").Open())) w.Write("LexiconContents.chatType=lexicon\n");
		}
		string locked = PlayerRun.Run(Lobby + screen, null, null, false, null, null, "STANDIN_LEXICON_URL=" + new Uri(host + "/").AbsoluteUri);
		Assert.Contains("button: Phrase Chat [disabled]", locked);
		Assert.DoesNotContain("button: Lexicon Chat [disabled]", locked);
	}

	// J05: a failed download leaves the bundle's address as it was, so the next Multiplayer click loads the bundle. The
	// host refuses the first request and then serves the bundle that the player packed into its data folder.
	[Fact]
	public void LexiconLoadsOnTheTryAfterAFailure()
	{
		string data = PlayerRun.NewDataFolder();
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		var server = new System.Net.HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		new Thread(() => { for (int n = 0; n < 2; n++) { var c = server.GetContext(); string file = data + "/lexicon-host" + c.Request.Url.AbsolutePath;
			if (n > 0 && File.Exists(file)) c.Response.OutputStream.Write(File.ReadAllBytes(file)); else c.Response.StatusCode = 404; c.Response.Close(); } server.Close(); }) { IsBackground = true }.Start();
		string output = PlayerRun.Run(Lobby + "click Back to Start Menu\nclick Multiplayer\nframes 10\nclick Join Game\nclick Accept\nclick New Open Game\nscreen\n",
			null, data, false, null, null, "STANDIN_LEXICON_URL=" + url);
		Assert.Contains("Can't start MP game: 404", output);
		Assert.Contains("button: Slough Creek with Snowpack", output);
	}

	// J07, J08: hosting on either Slough Creek map sets its skybox and loads its level.
	[Fact]
	public void HostingOnTheSloughCreekMapsLoadsTheirLevels()
	{
		string[] maps = { "Slough Creek", "Slough Creek with Snowpack" };
		for (int i = 0; i < maps.Length; i++)
		{
			string output = PlayerRun.Run(Host.Replace("Amethyst Mountain", maps[i]));
			Assert.DoesNotContain("Exception", output);
			Assert.Contains("encoded params: T:1;name:Ranger;CM:lexicon;loc:" + (i + 2) + "\n", output);
			Assert.Contains("Level was loaded: " + (i + 2), output);
		}
	}

	// J08, J11: a host that leaves through the options menu and hosts again keeps only the new game listed: just before
	// the new game's first re-registration (120 s), the first game's re-registration has not put it back in the list.
	[Fact]
	public void HostingAgainKeepsOnlyTheNewGameListed()
	{
		string data = PlayerRun.NewDataFolder();
		PlayerRun.Run(Host + "click OK\nclick Close\nkey Options\nclick New Game\nframes 5\n" + Host.Substring(Lobby.Length).Replace("Wolfden", "Pinecrest")
			+ "frames 5850\n", null, data);
		string listed = File.ReadAllText(Path.Combine(data, "masterserver.txt"));
		Assert.Contains("\tPinecrest\t", listed);
		Assert.DoesNotContain("Wolfden", listed);
	}

	// J08, J10: a failed connection test offers a retest; the game name must be one clean word; an unknown login shows
	// dialog 9 and the form again, a sign-in service that cannot answer dialog 12.
	[Fact]
	public void HostFormTestsTheNetworkTheNameAndTheLogin()
	{
		string nat = PlayerRun.Run(HostForm + "screen\nclick Retest Network\n", null, null, false, null, null, "STANDIN_NAT_STATUS=LimitedNATPunchthroughSymmetric");
		Assert.Contains("label: Here's what the problem might be: Symmetric NAT type", nat);
		Assert.Contains("Bootstrapping server connection tester at users behest", nat);
		string[] screens = PlayerRun.Run(Settings + "click Lexicon Chat\nclick Amethyst Mountain\ntype 2 Wolf den\ntype 3 Ranger\ntype 4 guess\nclick Start Game\nscreen\n"
			+ "type 2 Wolfden\nclick Start Game\nframes 50\nscreen\nclick OK\nscreen\n").Split("> screen");
		Assert.Contains("Server OK, type: PublicIPIsConnectable", screens[0]);
		Assert.Contains("field #2 (gameNameControl): \"FILTERED NAME\"", screens[1]);
		Assert.Contains("label: Sign In Failed", screens[2]);
		Assert.DoesNotContain("Level was loaded", screens[2]);
		Assert.Contains("window #8 \"Start an Open Multiplayer Game\"", screens[3]);
		Assert.Contains("label: Sign In Unavailable", PlayerRun.Run(Host + "screen\n", null, null, false, null, null, "STANDIN_ACCOUNTS=/nonexistent/accounts.txt"));
	}

	// J08, J09, J11, J12: one run hosts an open game and its wolf spawns; a second run lists it with the columns of its
	// comment, joins it, spawns its own wolf, chats and leaves through the options menu to the lobby.
	[Fact]
	public void HostedGameIsListedJoinedChattedAndLeft()
	{
		string[] runs = HostAndJoin(Host + "objects WolfPlayer (Server)\n", Lobby + "click Join Open Game\nframes 2\nscreen\nclick Wolfden\ntype 1 Luna\ntype 2 moonrise\n"
			+ "click Join Selected Game\nframes 100\nclick OK\nkey Chat Toggle\ntype 1 hello pack\nkey return\nscreen\nobjects WolfPlayer (Client)\nclick Close\nkey Options\nclick New Game\nframes 5\nscreen\n");
		Assert.Contains("encoded params: T:1;name:Ranger;CM:lexicon;loc:1", runs[1]);
		Assert.Contains("WolfPlayer (Server) (500.0, 0.0, 500.0)", runs[1]);
		string[] screens = runs[0].Split("> screen");
		foreach (string column in new string[] { "button: Wolfden", "label: 1/2", "label: Ranger", "label: Amethyst", "label: Lexicon Chat" })
			Assert.Contains(column, screens[1]);
		Assert.Contains("window #10 \"Wolfden Chat\"", screens[2]);
		Assert.Contains("label: Connected to server: Wolfden\\nPlayer with user name Luna has entered\\nLuna: hello pack\\n", screens[2]);
		Assert.Contains("WolfPlayer (Client) (500.0, 0.0, 50", screens[2]);
		Assert.Contains("window #9 \"Multiplayer Games\"", screens[3]);
	}

	// J09: a Refresh whose list comes back without the selected game selects none, so Join Selected Game joins nothing
	// and the window stays. The joiner's host list, a pipe in its own data folder, gives the hosted game once and is then
	// gone, so the Refresh finds no games, as when the host has left.
	[Fact]
	public void RefreshWithoutTheSelectedGameSelectsNone()
	{
		string master = MasterServer(), file = master.Substring(master.IndexOf('=') + 1), data = PlayerRun.NewDataFolder(), pipe = Path.Combine(data, "masterserver.txt");
		System.Diagnostics.Process.Start("mkfifo", pipe).WaitForExit();
		string output;
		using (var p = PlayerRun.Start(Host + "frames 100000\n", null, null, false, null, null, master))
		{
			for (int i = 0; i < 300 && !(File.Exists(file) && File.ReadAllText(file).Length > 0); i++) Thread.Sleep(50);
			string listed = File.ReadAllText(file);
			new Thread(() => { using (var w = new StreamWriter(new FileStream(pipe, FileMode.Open, FileAccess.Write))) { w.Write(listed); w.Flush(); File.Delete(pipe); } })
				{ IsBackground = true }.Start();
			output = PlayerRun.Run(Lobby + "click Join Open Game\nclick Wolfden\ntype 1 Luna\ntype 2 moonrise\nclick Refresh\nclick Join Selected Game\nscreen\n", null, data);
			p.Kill(true);
		}
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("window #7 \"Join an Open Multiplayer Game\"", output.Substring(output.LastIndexOf("> screen")));
	}

	// J08, J09: a private game is listed without its host's user name and is found by its exact name only; a wrong pack
	// password fails after the load with dialog 10, whose OK returns to the lobby.
	[Fact]
	public void PrivateGameWithAWrongPackPasswordReturnsToTheLobby()
	{
		string host = Lobby + "click New Private Game\nclick Amethyst Mountain\ntype 2 Secret\ntype 3 Ranger\ntype 4 howl2009\ntype 5 bone\nclick Start Game\nframes 100\n";
		string[] runs = HostAndJoin(host, Lobby + "click Join Private Game\nframes 2\ntype 1 secret\ntype 2 bone\ntype 3 Luna\ntype 4 moonrise\nclick Join Game\nscreen\n"
			+ "type 1 Secret\ntype 2 fang\nclick Join Game\nframes 100\nscreen\nclick OK\nframes 5\nscreen\n");
		Assert.Contains("encoded params: T:1;name:;CM:phrase;loc:1\n", runs[1]);
		string[] screens = runs[0].Split("> screen");
		Assert.Contains("label: That game name and password cannot be found. Please try again", screens[1]);
		Assert.Contains("Could not connect to server: InvalidPassword", screens[2]);
		Assert.Contains("label: Wrong Password", screens[2]);
		Assert.Contains("window #9 \"Multiplayer Games\"", screens[3]);
	}

	// J12, J11: lexicon chat sends known words and shows the rejected ones in the field; a howl calls a rally that the
	// howler joins; with phrase chat primary the phrases go to the "Phrase Chat" window with their sound.
	[Fact]
	public void ChatFiltersWordsPhraseChatSendsPhrasesAndAHowlRallies()
	{
		string[] screens = PlayerRun.Run(Host + "click OK\nhold Vertical 1 5\nframes 5\nkey Howl\nkey Chat Toggle\ntype 1 hello elk zorp\nclick Send\nscreen\n"
			+ "type 1 follow the elk\nkey return\nscreen\n").Split("> screen");
		Assert.Contains("field #1 (ChatText): \"hello elk ****\"", screens[1]);
		Assert.DoesNotContain("Ranger: hello", screens[1]);
		Assert.Contains("Ranger calls the pack to rally\\nRanger joins the rally (1 in the pack)\\nRanger: follow the elk\\n", screens[2]);
		string phrase = PlayerRun.Run(Settings + "click Phrase Chat\nclick Amethyst Mountain\ntype 2 Wolfden\ntype 3 Ranger\ntype 4 howl2009\nclick Start Game\nframes 100\n"
			+ "click OK\nkey Chat Toggle\nclick Follow me.\nscreen\nobjects Phrase Chat\n");
		Assert.Contains("window #11 \"Phrase Chat\"", phrase);
		Assert.DoesNotContain("window #10", phrase);
		Assert.Contains("label: Main game level loaded\\nInitializing server...\\nRanger: Follow me.", phrase);
		Assert.Contains("lastOneShot = <chat send>", phrase);
	}
}
