using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// An episode 1 format save file. Nothing is written until Persist is called. The file is plain
/// text, one value a line: "save.pcData.wolf.name=Grey", lists as their count then their items.
/// </summary>
[System.Serializable]
public class SaveGameFacade
{
	public SaveGameFacade.PCData pcData;
	public ArrayList carcasses;			// of SaveGameFacade.Carcass
	public ArrayList strangerWolves;	// of SaveGameFacade.StrangerWolf
	protected string path;

	[System.Serializable]
	public class PCData
	{
		public SaveGameFacade.Wolf wolf;
		public int experience;
		public RuntimeWolfStats stats;
		public SaveGameFacade.MateData mate;
		public ArrayList npcsMetData = new ArrayList();	// of SaveGameFacade.StrangerStatistics
	}

	[System.Serializable]
	public class Wolf
	{
		public Vector3 location;
		public Quaternion rotation;
		public Sex sex;
		public string name;
		public float health;
		public float energy;
		public Color color;
		public int peltIndex;
		public float speed;
		public float strength;
		public float stamina;
		public float size;
	}

	[System.Serializable]
	public class MateData
	{
		public SaveGameFacade.Wolf wolf;
	}

	[System.Serializable]
	public class Carcass
	{
		public Vector3 location;
		public float foodValue;
	}

	[System.Serializable]
	public class StrangerStatistics
	{
		public string triggerName;
		public int npcsMet;
		public int dispersalThreshold;
	}

	[System.Serializable]
	public class StrangerWolf
	{
		public string packName;
		public string name;
		public bool isAlive;
	}

	public static SaveGameFacade NewSave(string fullPath)
	{
		SaveGameFacade save = new SaveGameFacade();
		save.path = fullPath;
		return save;
	}

	public static SaveGameFacade ReadSave(string fullPath)
	{
		return (SaveGameFacade)Read(fullPath, typeof(SaveGameFacade));
	}

	// PreLoad and the save lists read this way; the whole file is read either way.
	public static SaveGameFacade ReadSave(string fullPath, bool flag)
	{
		return ReadSave(fullPath);
	}

	public void Persist()
	{
		using (StreamWriter writer = new StreamWriter(path)) Write(writer, "save", this);
	}

	// The save of type t in the file, or null when the file holds the other format.
	protected static SaveGameFacade Read(string fullPath, System.Type t)
	{
		Hashtable lines = new Hashtable();
		foreach (string line in File.ReadAllLines(fullPath)) {
			int at = line.IndexOf('=');
			if (at > 0) lines[line.Substring(0, at)] = line.Substring(at + 1);
		}
		if ((string)lines["save"] != t.FullName) return null;
		SaveGameFacade save = (SaveGameFacade)Read(lines, "save", t);
		save.path = fullPath;
		return save;
	}

	// A null value writes nothing, so it reads back as the constructor left it.
	private static void Write(TextWriter writer, string key, object value)
	{
		if (value == null) return;
		IList list = value as IList;
		if (value is string)
			writer.WriteLine(key + "=" + System.Uri.EscapeDataString((string)value));
		else if (value.GetType().IsPrimitive || value.GetType().IsEnum)
			writer.WriteLine(key + "=" + System.Convert.ToString(value, CultureInfo.InvariantCulture));
		else if (list != null) {
			writer.WriteLine(key + "=" + list.Count);
			for (int i = 0; i < list.Count; i++) Write(writer, key + "." + i, list[i]);
		} else {
			writer.WriteLine(key + "=" + value.GetType().FullName);
			foreach (FieldInfo f in Fields(value.GetType())) Write(writer, key + "." + f.Name, f.GetValue(value));
		}
	}

	// Builds the value of type t under key; a record in an ArrayList is of the type its line names.
	private static object Read(Hashtable lines, string key, System.Type t)
	{
		string text = (string)lines[key];
		if (text == null) return null;
		if (t == typeof(string)) return System.Uri.UnescapeDataString(text);
		if (t.IsEnum) return System.Enum.Parse(t, text);
		if (t.IsPrimitive) return System.Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
		if (typeof(IList).IsAssignableFrom(t)) {
			int count = int.Parse(text);
			IList list = t.IsArray ? (IList)System.Array.CreateInstance(t.GetElementType(), count) : new ArrayList();
			for (int i = 0; i < count; i++) {
				object item = Read(lines, key + "." + i, t.IsArray ? t.GetElementType() : typeof(object));
				if (t.IsArray) list[i] = item; else list.Add(item);
			}
			return list;
		}
		if (t == typeof(object)) t = typeof(SaveGameFacade).Assembly.GetType(text, true);
		object value = System.Activator.CreateInstance(t);
		foreach (FieldInfo f in Fields(t)) {
			object field = Read(lines, key + "." + f.Name, f.FieldType);
			if (field != null) f.SetValue(value, field);
		}
		return value;
	}

	// Public instance fields, leaving out those a subclass hides with its own.
	private static ArrayList Fields(System.Type t)
	{
		ArrayList fields = new ArrayList();
		foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (t.GetField(f.Name) == f) fields.Add(f);
		return fields;
	}
}
