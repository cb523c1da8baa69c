// Plain stand-in for the Unity engine (which is not rebuilt here): Application, Time, Screen, PlayerPrefs, QualitySettings, SystemInfo and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

	public static class Application
	{
		// STANDIN_EDITOR=1 plays as in the editor, where the game's debug keys work.
		public static bool isEditor { get { return Environment.GetEnvironmentVariable("STANDIN_EDITOR") == "1"; } }
		/// <summary>
		/// Always true in this stub; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isLoadingLevel { get { return Engine.levelPending; } }
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
		public static int levelCount { get { return Engine.LevelNames == null ? 0 : Engine.LevelNames.Length; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static string dataPath { get { return Engine.DataFolder; } }
		public static string persistentDataPath { get { return Engine.DataFolder; } }

		public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Engine.RequestLoad(-1, name); }
		public static void Quit()
		{
			if (Engine.QuitRequested) return;
			Engine.QuitRequested = true;
			Engine.BroadcastAll("OnApplicationQuit");
		}
		public static void CaptureScreenshot(string filename)
		{
			// Writes the same fixed bytes on every call instead of capturing the rendered screen
			// as Unity does; a failed write is only logged.
			try { File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=")); }
			catch (Exception e) { Debug.LogError("CaptureScreenshot: " + e.Message); }
		}
		/// <summary>
		/// Only logs the address; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Time
	{
		internal static double t, fixedAcc;
		internal static bool inFixed;
		static float scale = 1f;

		public static float time { get { return (float)t; } }
		/// <summary>
		/// Every frame counts as 0.02 s of game time scaled by timeScale, where Unity measures the
		/// real length of the last frame; realtimeSinceStartup below is likewise frames times 0.02
		/// rather than a wall clock, so it stops between frames.
		/// </summary>
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : 0.02f * scale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return frameCount * 0.02f; } }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;
		static readonly CultureInfo CI = CultureInfo.InvariantCulture;

		static string PrefsFile() { return Path.Combine(Engine.DataFolder, "PlayerPrefs.txt"); }
		static Dictionary<string, object> Prefs()
		{
			string f = PrefsFile();
			if (prefs != null && f == loadedFrom) return prefs;
			prefs = new Dictionary<string, object>();
			loadedFrom = f;
			if (File.Exists(f))
				foreach (string line in File.ReadAllLines(f))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string v = Unescape(p[2]);
					prefs[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CI) : p[0] == "f" ? float.Parse(v, CI) : (object)v;
				}
			return prefs;
		}
		/// <summary>
		/// Each set rewrites the whole file at once, where Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, object value) { Prefs()[key] = value; Save(); }
		static object Get(string key, object defaultValue)
		{
			object v;
			return Prefs().TryGetValue(key, out v) && v.GetType() == defaultValue.GetType() ? v : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return (int)Get(key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return (float)Get(key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return (string)Get(key, defaultValue ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Prefs())
			{
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", CI) : Convert.ToString(kv.Value, CI);
				sb.Append(kv.Value is int ? "i" : kv.Value is float ? "f" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(PrefsFile(), sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				sb.Append(c);
			}
			return sb.ToString();
		}
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
		public static float shadowDistance { get; set; } = 150f;
	}

	public static class SystemInfo
	{
		// STANDIN_GRAPHICS ("vendor|device name") stands for another graphics card.
		static string[] card = (Environment.GetEnvironmentVariable("STANDIN_GRAPHICS") ?? "Stand-in|Stand-in Renderer").Split('|');
		public static string graphicsDeviceName { get { return card[card.Length - 1]; } }
		public static string graphicsDeviceVendor { get { return card[0]; } }
		public static string graphicsDeviceVersion { get { return "Stand-in 1.0"; } }
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Console.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
