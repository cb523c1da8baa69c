using System.Collections;
using UnityEngine;

/// <summary>
/// Word filter for chat, names and game names. Word lists are kept in named banks; SetBank picks
/// the bank that the Populate and Add calls fill and the filters read.
/// </summary>
public class Lexicon
{
	// Replaces each rejected word; a whole rejected message filters to exactly this.
	public const string FilteredStr = "****";
	// Prefix of the lexicon bundle's file name.
	public static string Basename = "";
	// Whether single-player names (wolf, mate, pups) are filtered.
	public static bool FilterNamesInSP = false;

	private static Hashtable banks = new Hashtable();
	private static Bank bank = GetBank("single player");

	private class Bank
	{
		public bool loaded = false;
		public ArrayList badWords = new ArrayList();
		// The words chat may use (none listed: any word that is not bad), and the names added at run time.
		public ArrayList words = new ArrayList();
		public ArrayList names = new ArrayList();
	}

	// Marks used to slip a word past the filter; a word holding one is rejected.
	private static ArrayList killStrings = new ArrayList();

	private static Bank GetBank(string bankName)
	{
		if (!banks.ContainsKey(bankName)) banks[bankName] = new Bank();
		return (Bank)banks[bankName];
	}

	public static void SetBank(string bankName)
	{
		bank = GetBank(bankName);
	}

	public static bool BankLoaded(string bankName)
	{
		return GetBank(bankName).loaded;
	}

	// Adds each word of a list (parted by lines, commas or spaces; '#' starts a comment word) once, in lower case.
	private static void Fill(ArrayList list, string text)
	{
		if (text == null) return;
		foreach (string word in text.Split(new char[] {'\n', '\r', ',', ' ', '\t'}))
			if (word != string.Empty && !word.StartsWith("#") && !list.Contains(word.ToLower()))
				list.Add(word.ToLower());
	}

	public static void Populate(string text)
	{
		Fill(bank.words, text);
		bank.loaded = true;
	}

	public static void PopulateBadWords(string text)
	{
		Fill(bank.badWords, text);
		bank.loaded = true;
	}

	public static void PopulateKillStrings(string[] killStrings)
	{
		Lexicon.killStrings = new ArrayList(killStrings);
	}

	public static void AddEntry(string word)
	{
		Fill(bank.words, word);
	}

	public static void AddName(string name)
	{
		Fill(bank.names, name);
	}

	// Whether the list holds the word, or the word less one of the endings.
	private static bool Holds(ArrayList list, string word, string[] endings)
	{
		if (list.Contains(word)) return true;
		foreach (string ending in endings)
			if (ending != string.Empty && word.EndsWith(ending) && list.Contains(word.Substring(0, word.Length - ending.Length))) return true;
		return false;
	}

	public static string Filter(string text, string[] endings)
	{
		string[] words = text.Split(' ');
		bool allRejected = true;
		for (int i = 0; i < words.Length; i++) {
			string stem = words[i].Trim(new char[] {'.', ',', '!', '?', ';', ':', '"', '\''}).ToLower();
			bool rejected = Holds(bank.badWords, stem, endings);
			foreach (string kill in killStrings)
				if (words[i].Contains(kill)) rejected = true;
			if (stem != string.Empty && bank.words.Count > 0 && !Holds(bank.words, stem, endings) && !Holds(bank.names, stem, endings))
				rejected = true;
			if (rejected) words[i] = FilteredStr;
			else if (words[i] != string.Empty) allRejected = false;
		}
		if (allRejected) return FilteredStr;
		return string.Join(" ", words);
	}

	public static string FilteredName(string name)
	{
		string result = name;
		foreach (string word in bank.badWords) {
			int at = result.ToLower().IndexOf(word);
			while (at >= 0) {
				result = result.Substring(0, at) + FilteredStr + result.Substring(at + word.Length);
				at = result.ToLower().IndexOf(word, at + FilteredStr.Length);
			}
		}
		return result;
	}

	// A game name is one word with no bad word in it.
	public static bool ValidGameName(string gameName)
	{
		return gameName != string.Empty && gameName.Split(new char[] {' ', '\t'}).Length == 1 && FilteredName(gameName) == gameName;
	}
}
