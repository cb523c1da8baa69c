// The player's stand-in scene parts for multiplayer: in the menu the lexicon bundle's host, the sign-in stand-in and
// the network controller's view; in the maps the chat windows and the rally manager.
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	// The lexicon bundle as its download host serves it: packed at the start from the plain texts of Lexicon/ and the
	// bad words of Data/ (beside the player) into <data folder>/lexicon-host/; STANDIN_LEXICON_URL points the download elsewhere.
	static string LexiconHost()
	{
		string folder = Path.Combine(Engine.DataFolder, "lexicon-host");
		string bundle = Path.Combine(folder, Lexicon.Basename + NetworkController.lexiconBundleName + ".unity3d");
		string packing = bundle + "." + Environment.ProcessId;
		Directory.CreateDirectory(folder);
		File.Delete(packing);
		ZipFile.CreateFromDirectory(Path.Combine(AppContext.BaseDirectory, "Lexicon"), packing);
		using (ZipArchive zip = ZipFile.Open(packing, ZipArchiveMode.Update))
			zip.CreateEntryFromFile(Path.Combine(AppContext.BaseDirectory, "Data", "badwords.txt"), "badwords.txt");
		File.Move(packing, bundle, true);
		return Environment.GetEnvironmentVariable("STANDIN_LEXICON_URL") ?? new Uri(folder + "/").AbsoluteUri;
	}

	// Menu: what the inspector gives the lobby windows, the rules and the network controller, and the outside services' stand-ins.
	static void MultiplayerMenu(Splash splash, GUISkin skin)
	{
		splash.lexiconURL = LexiconHost();
		NetworkValidation.validationURL = SignIn.Start() + "login";
		((RulesGUI)GameObject.Find("rules").GetComponent(typeof(RulesGUI))).guiSkin = skin;
		StartMultiplayerWindow host = (StartMultiplayerWindow)splash.GetComponent(typeof(StartMultiplayerWindow));
		host.username = host.password = host.forumPassword = host.hostName = "";
		JoinMultiplayerWindow join = (JoinMultiplayerWindow)splash.GetComponent(typeof(JoinMultiplayerWindow));
		join.username = join.password = join.forumPassword = join.gameName = "";
		join.selectedGame = -1;
		GameObject controller = GameObject.Find("NetworkController");
		controller.AddComponent(typeof(NetworkView));
		((NetworkController)controller.GetComponent(typeof(NetworkController))).statsURL = SignIn.Start() + "stats";
	}

	// Maps: lexicon chat, phrase chat (each with its view and send sound) and the rally manager.
	static void MultiplayerMap(GUISkin skin)
	{
		GameObject chat = new GameObject("Chat Window");
		ChatWindow window = (ChatWindow)chat.AddComponent(typeof(ChatWindow));
		window.guiSkin = skin;
		window.endings = new string[] { "s", "es", "ed", "ing", "'s" };
		window.sendSound = Clip("chat send");
		GameObject phrases = new GameObject("Phrase Chat");
		PhraseChat phraseChat = (PhraseChat)phrases.AddComponent(typeof(PhraseChat));
		phraseChat.guiSkin = skin;
		phraseChat.sendSound = window.sendSound;
		foreach (GameObject go in new GameObject[] { chat, phrases })
		{
			go.AddComponent(typeof(NetworkView));
			go.AddComponent(typeof(AudioSource));
		}
		Add<Rally>("RallyManager");
	}
}
