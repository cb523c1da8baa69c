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
	private static Bank bank = CurrentBank("single player");

	private class Bank
	{
		public bool loaded = false;
		public ArrayList badWords = new ArrayList();
	}

	private static Bank CurrentBank(string bankName)
	{
		if (!banks.ContainsKey(bankName)) banks[bankName] = new Bank();
		return (Bank)banks[bankName];
	}

	public static void SetBank(string bankName)
	{
		bank = CurrentBank(bankName);
	}

	public static bool BankLoaded(string bankName)
	{
		return CurrentBank(bankName).loaded;
	}

	public static void Populate(string text)
	{
		throw new System.NotImplementedException();
	}

	public static void PopulateBadWords(string text)
	{
		foreach (string word in text.Split(new char[] {'\n', '\r', ',', ' ', '\t'}))
			if (word != string.Empty && !word.StartsWith("#") && !bank.badWords.Contains(word.ToLower()))
				bank.badWords.Add(word.ToLower());
		bank.loaded = true;
	}

	public static void PopulateKillStrings(string[] killStrings)
	{
		throw new System.NotImplementedException();
	}

	public static void AddEntry(string word)
	{
		throw new System.NotImplementedException();
	}

	public static void AddName(string name)
	{
		throw new System.NotImplementedException();
	}

	public static string Filter(string text, string[] endings)
	{
		string[] words = text.Split(' ');
		bool allRejected = true;
		for (int i = 0; i < words.Length; i++) {
			string stem = words[i].Trim(new char[] {'.', ',', '!', '?', ';', ':', '"', '\''}).ToLower();
			bool rejected = bank.badWords.Contains(stem);
			foreach (string ending in endings)
				if (!rejected && ending != string.Empty && stem.EndsWith(ending))
					rejected = bank.badWords.Contains(stem.Substring(0, stem.Length - ending.Length));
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

	public static bool ValidGameName(string gameName)
	{
		throw new System.NotImplementedException();
	}
}
