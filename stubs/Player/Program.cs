// The player: plays the engine's part for the stand-in. It loads a level, runs frames and reads commands
// (from a script file or standard input, one a line) that drive the game and print what it shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
	static readonly Type[] Bases = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

	/// <summary>
	/// Unlike the Unity player, which advances frames in its own loop, this one runs a single frame
	/// after loading. After that it advances only when a command asks for it (frames, click, type,
	/// slide, key, hold, mouse). The screen, objects and quit commands run no frame.
	/// </summary>
	public static int Main(string[] args)
	{
		string level = null, script = null;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--level" && i + 1 < args.Length) level = args[++i];
			else script = args[i];
		int index;
		bool numbered = int.TryParse(level, out index);
		string name = numbered && index >= 0 && index < Scenes.LevelNames.Length ? Scenes.LevelNames[index] : level;
		// A terrain work scene plays in the tool's own build, whose levels 0-2 are the three locations' work scenes.
		Engine.LevelNames = name != null && name.EndsWith("_terrain_work") ? Scenes.TerrainWorkBuild : Scenes.LevelNames;
		Engine.SceneBuilder = Scenes.Build;
		if (level == null) Engine.LoadLevelNow(0);
		else if (Engine.LevelNames == Scenes.TerrainWorkBuild) Engine.LoadLevelNow(name);
		else if (numbered) Engine.LoadLevelNow(index);
		else Engine.LoadLevelNow(level);
		Engine.Frame();
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Run(line); }
			catch (FormatException) { Console.WriteLine("bad number in: " + line); }
		}
		return 0;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
	}

	static float Number(string s) { return float.Parse(s, Inv); }

	public static void Run(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		string[] words = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int n;
		switch (command)
		{
			case "frames":
				Frames(words.Length > 0 ? int.Parse(words[0]) : 1);
				break;
			case "screen":
				if (GuiRecorder.LastScreen.Count == 0) Console.WriteLine("(nothing drawn)");
				foreach (string s in GuiRecorder.LastScreen) Console.WriteLine(s);
				break;
			case "click":
				// One frame takes the click; one more lets what it switched on start and draw.
				GuiRecorder.Click(rest);
				Engine.Frame();
				bool taken = GuiRecorder.LastClickTaken;
				Frames(1);
				if (!taken) Console.WriteLine("nothing took the click on \"" + rest + "\"");
				break;
			case "type":
				if (words.Length > 1 && int.TryParse(words[0], out n)) GuiRecorder.Type(n, rest.Substring(words[0].Length).TrimStart());
				else GuiRecorder.Type(rest);
				Engine.Frame();
				if (!GuiRecorder.LastTypeTaken) Console.WriteLine("no text field took the typing");
				break;
			case "slide":
				GuiRecorder.Slide(int.Parse(words[0]), Number(words[1]));
				Engine.Frame();
				if (!GuiRecorder.LastSlideTaken) Console.WriteLine("no slider #" + words[0]);
				break;
			case "key":
				InputFeed.Key(rest);
				Frames(2);
				break;
			case "hold":
				// The name may hold spaces ("left shift"); value and frame count are the last two words. Holds joined by " + " start together.
				n = 0;
				foreach (string hold in rest.Split(" + "))
				{
					words = hold.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					int frames = int.Parse(words[words.Length - 1]);
					InputFeed.Hold(string.Join(" ", words, 0, words.Length - 2), Number(words[words.Length - 2]), frames);
					n = Math.Max(n, frames);
				}
				Frames(n);
				break;
			case "mouse":
				InputFeed.Mouse(Number(words[0]), Number(words[1]));
				Engine.Frame();
				break;
			case "objects":
				if (Engine.SceneObjects().Count == 0) Console.WriteLine("(no objects)");
				else if (rest.Length == 0) Tree(null, "");
				else Describe(rest);
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("unknown command: " + command);
				break;
		}
	}

	static void Tree(Transform parent, string indent)
	{
		foreach (GameObject go in Engine.SceneObjects())
			if (go.transform.parent == parent)
			{
				Console.WriteLine(indent + go.name + (go.active ? "" : " [inactive]") + " " + go.transform.position);
				Tree(go.transform, indent + "  ");
			}
	}

	static void Describe(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Engine.SceneObjects())
			if (go.name == name) { found = go; break; }
		// An engine settings class (RenderSettings, LightmapSettings, QualitySettings) shows its static values.
		Type settings = typeof(RenderSettings).Assembly.GetType("UnityEngine." + name);
		if (found == null && settings != null && settings.IsAbstract && settings.IsSealed)
		{
			foreach (MemberInfo m in settings.GetMembers(BindingFlags.Public | BindingFlags.Static))
				if (m is FieldInfo || (m is PropertyInfo && ((PropertyInfo)m).CanRead))
					Console.WriteLine("  " + m.Name + " = " + Show(m is FieldInfo ? ((FieldInfo)m).GetValue(null) : ((PropertyInfo)m).GetValue(null)));
			return;
		}
		if (found == null) { Console.WriteLine("no object named \"" + name + "\""); return; }
		Console.WriteLine(found.name + (found.active ? "" : " [inactive]") + " " + found.transform.position + " tag " + found.transform.tag + " layer " + found.layer + " rotation " + found.transform.eulerAngles);
		foreach (Component c in found.transform.GetComponents(typeof(Component)))
		{
			Behaviour b = c as Behaviour;
			Console.WriteLine("  " + c.GetType().Name + (b != null && !b.enabled ? " [disabled]" : ""));
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (Array.IndexOf(Bases, f.DeclaringType) < 0) Console.WriteLine("    " + f.Name + " = " + Show(f.GetValue(c)));
			if (c is Animation)
				foreach (AnimationState s in (Animation)c)
					if (s.enabled) Console.WriteLine("    playing " + s.name + " speed " + s.speed.ToString(Inv) + " layer " + s.layer);
		}
	}

	static string Show(object v)
	{
		if (v is UnityEngine.Object) return (UnityEngine.Object)v ? "<" + ((UnityEngine.Object)v).name + ">" : "null";
		if (v == null) return "null";
		if (v is string) return "\"" + ((string)v).Replace("\n", "\\n") + "\"";
		// A curve shows its keys as (time, value), so a colour correction's curves can be told apart.
		if (v is AnimationCurve)
		{
			string keys = "curve";
			foreach (Keyframe k in ((AnimationCurve)v).keys) keys += " (" + k.time.ToString(Inv) + ", " + k.value.ToString(Inv) + ")";
			return keys;
		}
		if (v is ICollection) return v.GetType().Name + " (" + ((ICollection)v).Count + ")";
		if (v is IFormattable) return ((IFormattable)v).ToString(null, Inv);
		return v.ToString();
	}
}
