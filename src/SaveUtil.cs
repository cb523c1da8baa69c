using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The save folder and the lists of saves in it.
/// </summary>
public static class SaveUtil
{
	public delegate void SaveFunc(string fileName);

	public static SaveFunc saveCallback;
	public static string SavePath;

	// An episode 1 game can go on in the second map once it has a mate.
	public static bool Episode2Available
	{
		get { return Episode2Saves.Length > 0; }
	}

	public static SaveDescriptor[] Episode1Saves
	{
		get { return Saves(false); }
	}

	// Episode 2 saves, and episode 1 saves that go on into episode 2 (the player has a mate).
	public static SaveDescriptor[] Episode2Saves
	{
		get { return Saves(true); }
	}

	public static void Init()
	{
		SavePath = Application.persistentDataPath + Path.DirectorySeparatorChar + "Saves" + Path.DirectorySeparatorChar;
		Directory.CreateDirectory(SavePath);
		KeepChoice();
	}

	public static void Remove(string fileName)
	{
		if (File.Exists(SavePath + fileName)) File.Delete(SavePath + fileName);
		KeepChoice();
	}

	// The load window's choice stays on a save of its list, or at -1 (none) while the list is empty.
	private static void KeepChoice()
	{
		int count = (LoadSaveGame.loadTarget == WQEpisode.WE_1 ? Episode1Saves : Episode2Saves).Length;
		LoadSaveGame.fileChoice = Mathf.Min(Mathf.Max(LoadSaveGame.fileChoice, 0), count - 1);
	}

	// Lists are read from the folder each time, so added or removed files show at once. A file
	// that neither save format reads is left out.
	private static SaveDescriptor[] Saves(bool episode2)
	{
		ArrayList list = new ArrayList();
		if (SavePath == null || !Directory.Exists(SavePath)) return new SaveDescriptor[0];
		string[] files = Directory.GetFiles(SavePath);
		System.Array.Sort(files);
		foreach (string file in files) {
			SaveDescriptor sd = new SaveDescriptor();
			sd.SaveName = Path.GetFileName(file);
			sd.PrettyName = Path.GetFileNameWithoutExtension(file);
			sd.Path = SavePath;
			sd.Modified = File.GetLastWriteTime(file).ToString("yyyy-MM-dd HH:mm");
			bool toEpisode2 = false;
			try {
				SaveGameFacade2 save2 = SaveGameFacade2.ReadSave(file, true);
				if (save2 != null && save2.episode == WQEpisode.WE_2) {
					sd.SaveFormat = sd.Episode = WQEpisode.WE_2;
					toEpisode2 = true;
				} else {
					SaveGameFacade save1 = SaveGameFacade.ReadSave(file, true);
					if (save1 == null) continue;
					sd.SaveFormat = sd.Episode = WQEpisode.WE_1;
					toEpisode2 = save1.pcData != null && save1.pcData.mate != null;
				}
			} catch (System.Exception e) {
				Debug.Log("Can't read save " + file + ": " + e.Message);
				continue;
			}
			if (episode2 ? toEpisode2 : sd.Episode == WQEpisode.WE_1) list.Add(sd);
		}
		return (SaveDescriptor[])list.ToArray(typeof(SaveDescriptor));
	}
}
