// Plain stand-in for the Unity engine (which is not rebuilt here): WWW downloads, AssetBundle, Resources, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
	// Downloads in the background: file:// reads the file, http(s) goes to this machine only (127.0.0.1, localhost).
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly object gate = new object();
		static readonly System.Threading.ManualResetEventSlim settled = new System.Threading.ManualResetEventSlim(true);
		static int inFlight;
		readonly string address;
		volatile bool done;
		byte[] data;
		string failure;
		AssetBundle bundle;
		public ThreadPriority threadPriority = ThreadPriority.Normal;

		public WWW(string url)
		{
			address = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) Finish(null, "Malformed URL: " + url);
			else if (uri.IsFile) Begin(() => Task.FromResult(File.ReadAllBytes(uri.LocalPath)));
			else if (uri.Scheme != "http" && uri.Scheme != "https") Finish(null, "Unsupported URL: " + url);
			else if (!uri.IsLoopback) Finish(null, "Outside addresses are not reached here");
			else Begin(() => Get(uri));
		}

		static async Task<byte[]> Get(Uri uri)
		{
			using (HttpResponseMessage r = await client.GetAsync(uri))
			{
				if (!r.IsSuccessStatusCode) throw new IOException((int)r.StatusCode + " " + r.ReasonPhrase);
				return await r.Content.ReadAsByteArrayAsync();
			}
		}

		// While a download is in flight a frame lasts its 0.02 s of real time, so runs give downloads the time their frames stand for.
		internal static void Pace() { if (inFlight > 0) settled.Wait(20); }

		async Task Fetch(Func<Task<byte[]>> read)
		{
			try { Finish(await read(), null); }
			catch (Exception e) { Finish(null, (e.InnerException ?? e).Message); }
			finally { lock (gate) if (--inFlight == 0) settled.Set(); }
		}

		void Begin(Func<Task<byte[]>> read)
		{
			lock (gate) { inFlight++; settled.Reset(); }
			Task.Run(() => Fetch(read));
		}

		void Finish(byte[] bytes, string error)
		{
			data = bytes ?? new byte[0];
			failure = error;
			done = true;
		}

		public string url { get { return address; } }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress jumps from 0 to 1 with no values between. Unity reports the fraction
		/// downloaded.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text { get { return done ? TextAsset.Decode(data) : ""; } }
		/// <summary>
		/// The downloaded bytes are ignored and a blank 1×1 placeholder named after the URL is
		/// returned. Unity decodes the image.
		/// </summary>
		public Texture2D texture { get { return (Texture2D)Resources.Placeholder(typeof(Texture2D), url); } }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && failure == null) bundle = AssetBundle.Open(data, url);
				return bundle;
			}
		}

		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s ?? ""); }

		/// <summary>
		/// A running download is not stopped, and when it ends Finish fills data again. Unity
		/// aborts it.
		/// </summary>
		public void Dispose() { data = null; bundle = null; }
	}

	// A zip archive whose entries "<name>.txt" load as TextAsset "<name>" and "<name>.prefab" as prefab "<name>": lines
	// "Component.field=value" give the object its components and their field values; anything else loads as null.
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		internal static AssetBundle Open(byte[] data, string url)
		{
			try
			{
				AssetBundle b = new AssetBundle();
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						bool prefab = e.Name.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase);
						if (!prefab && !e.Name.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)) continue;
						MemoryStream m = new MemoryStream();
						using (Stream s = e.Open()) s.CopyTo(m);
						TextAsset t = new TextAsset(m.ToArray());
						string name = Path.GetFileNameWithoutExtension(e.Name);
						b.assets[name] = prefab ? Prefab(name, t.text) : t;
					}
				return b;
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The asset bundle '" + url + "' can't be loaded because it is not a valid bundle.");
				return null;
			}
		}

		static GameObject Prefab(string name, string text)
		{
			bool building = Engine.Building;
			Engine.Building = true;
			GameObject go = new GameObject(name);
			foreach (string line in text.Split('\n'))
			{
				int eq = line.IndexOf('='), dot = eq < 0 ? -1 : line.LastIndexOf('.', eq);
				if (dot < 0) continue;
				string type = line.Substring(0, dot).Trim();
				Component c = go.GetComponent(type) ?? go.AddComponent(type);
				System.Reflection.FieldInfo f = c == null ? null : c.GetType().GetField(line.Substring(dot + 1, eq - dot - 1).Trim());
				if (f != null) f.SetValue(c, Convert.ChangeType(line.Substring(eq + 1).Trim(), f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
			}
			Engine.MakePrefab(go);
			Engine.Building = building;
			return go;
		}

		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			Object o;
			return assets.TryGetValue(name, out o) && type.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>
		/// The argument is ignored and loaded objects stay alive. In Unity, true also destroys
		/// objects already loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
	}

	public class TextAsset : Object
	{
		byte[] data = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Decode(data); } }
		public byte[] bytes { get { return data; } }
		internal static string Decode(byte[] b) { return new UTF8Encoding(false).GetString(b).TrimStart('\uFEFF'); }
	}

	public static class Resources
	{
		// Assets the player provides by path (prefabs and the like); Load returns them before any placeholder.
		public static Dictionary<string, Object> Registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> made = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A registered asset, else a TextAsset from <STANDIN_RESOURCES or <app>/Resources>/<path>.txt, else a blank
		// placeholder of the asked type (a texture when no type is asked); GameObjects and missing text give null.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object r;
			if (Registered.TryGetValue(path, out r)) return systemTypeInstance.IsInstanceOfType(r) ? r : null;
			string key = path + "|" + systemTypeInstance.FullName;
			if (made.TryGetValue(key, out r)) return r;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Environment.GetEnvironmentVariable("STANDIN_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
				string file = Path.Combine(dir, path + ".txt");
				if (File.Exists(file)) { r = new TextAsset(File.ReadAllBytes(file)); r.name = Path.GetFileName(path); }
			}
			// A missing asset of any other type gives a blank placeholder named after the path.
			// Unity returns null.
			if (r == null && systemTypeInstance != typeof(TextAsset) && !typeof(GameObject).IsAssignableFrom(systemTypeInstance)
				&& !typeof(Component).IsAssignableFrom(systemTypeInstance))
				r = Placeholder(systemTypeInstance == typeof(Object) ? typeof(Texture2D) : systemTypeInstance, path);
			if (r != null) made[key] = r;
			return r;
		}

		internal static Object Placeholder(Type type, string name)
		{
			if (type.IsAbstract) return null;
			Object o = type == typeof(Texture2D) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(name);
			return o;
		}

		/// <summary>
		/// Nothing is unloaded, unlike in Unity.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
