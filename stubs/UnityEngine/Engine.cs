// Plain stand-in for the Unity engine (which is not rebuilt here): the engine loop, messages, coroutines, Invoke, copies, destruction and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		public static Func<int, string, bool> SceneBuilder;
		public static string[] LevelNames;
		public static bool QuitRequested;

		internal static int lastId, loadedLevel;
		internal static string loadedLevelName;
		internal static bool levelPending;
		internal static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), pendingAwake = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Timed> invokes = new List<Timed>(), doomed = new List<Timed>();
		static int pendingLevel;
		static string pendingLevelName;
		static bool building;
		static readonly object[] NoArgs = new object[0];
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		static Dictionary<Type, PropertyInfo> isDone = new Dictionary<Type, PropertyInfo>();
		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		const double Eps = 1e-5;

		class Timed { public Object target; public string name; public double at; public float rate; }

		public static bool Building
		{
			get { return building; }
			set
			{
				building = value;
				if (value) return;
				MonoBehaviour[] l = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (MonoBehaviour b in l)
					if (!b._dead && !b._awoken && !b._go._prefab && b._go.activeInHierarchy) Awake(b);
			}
		}

		public static string DataFolder
		{
			get
			{
				string f = Environment.GetEnvironmentVariable("STANDIN_DATA");
				if (string.IsNullOrEmpty(f)) f = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".program-standin");
				if (!Directory.Exists(f)) Directory.CreateDirectory(f);
				return f;
			}
		}

		public static List<GameObject> SceneObjects() { return new List<GameObject>(objects); }

		public static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours) if (b._started && b._enabled && !b._dead && b._go.activeInHierarchy) l.Add(b);
			return l;
		}

		public static void MakePrefab(GameObject go)
		{
			if ((object)go._tr._par != null) { go._tr._par._kids.Remove(go._tr); go._tr._par = null; }
			foreach (GameObject g in Tree(go))
			{
				g._prefab = true;
				objects.Remove(g);
				foreach (Component c in g._comps)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null) { behaviours.Remove(b); pendingAwake.Remove(b); }
				}
			}
		}

		public static void Frame()
		{
			WWW.Pace();
			Time.frameCount++;
			// A frame always advances a fixed 0.02 s times timeScale, whatever real time passed,
			// where Unity uses the measured frame time; at timeScale 1 and the default
			// fixedDeltaTime of 0.02, the fixed-step loop below runs exactly once per frame, with
			// Eps absorbing rounding in the accumulator.
			double dt = 0.02 * Time.timeScale;
			Time.t += dt;
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b._started && b._awoken && b._enabled && !b._dead && b._go.activeInHierarchy) { b._started = true; CallMessage(b, "Start", NoArgs); }
			}
			Time.fixedAcc += dt;
			while (Time.fixedDeltaTime > 0f && Time.fixedAcc >= Time.fixedDeltaTime - Eps)
			{
				Time.fixedAcc -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				PhysicsWorld.Step();
				Time.inFixed = false;
			}
			Each("Update");
			RunCoroutines();
			Each("LateUpdate");
			AnimationClock.Step(Time.deltaTime);
			GuiRecorder.RunOnGUI();
			InputFeed.EndFrame();
			foreach (Timed d in doomed.ToArray())
				if (Time.t >= d.at - Eps) { doomed.Remove(d); Kill(d.target); }
			Network.Deliver();
			if (levelPending) { levelPending = false; Load(pendingLevel, pendingLevelName); }
		}

		static void Each(string message)
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b._started && b._enabled && !b._dead && b._go.activeInHierarchy) CallMessage(b, message, NoArgs);
			}
		}

		// messages
		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			(Type, string, int) key = (type, name, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (int pass = 0; pass < 2 && found == null; pass++)
			{
				int want = pass == 0 ? argc : 0;
				if (pass == 1 && argc == 0) break;
				for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == want) { found = m; break; }
			}
			methods[key] = found;
			return found;
		}

		static bool Call(Component target, string method, object[] args, out object result)
		{
			result = null;
			if (!(target is MonoBehaviour) || target._dead) return false;
			if (args == null) args = NoArgs;
			MethodInfo m = FindMethod(target.GetType(), method, args.Length);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] a = ps.Length == 0 ? NoArgs : (object[])args.Clone();
			for (int i = 0; i < ps.Length; i++)
			{
				Type pt = ps[i].ParameterType;
				if (a[i] == null || pt.IsInstanceOfType(a[i]) || !(a[i] is IConvertible)) continue;
				try { a[i] = pt.IsEnum ? Enum.ToObject(pt, a[i]) : Convert.ChangeType(a[i], pt); } catch (Exception) { }
			}
			try { result = m.Invoke(target, a); }
			catch (TargetInvocationException e) { Report(target, method, e.InnerException ?? e); }
			catch (Exception e) { Report(target, method, e); }
			return true;
		}

		internal static void Report(Object target, string method, Exception e)
		{
			// Only the first stack-trace line is printed, where Unity logs the whole trace.
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Console.WriteLine("Exception in " + target.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		public static bool CallMessage(Component target, string method, object[] args)
		{
			object r;
			if (!Call(target, method, args, out r)) return false;
			IEnumerator e = r as IEnumerator;
			if (e != null) StartCo((MonoBehaviour)target, e, null);
			return true;
		}

		public static void BroadcastAll(string method, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b._awoken && !b._dead && b._go.activeInHierarchy) CallMessage(b, method, args);
		}

		static void Awake(MonoBehaviour b)
		{
			b._awoken = true;
			CallMessage(b, "Awake", NoArgs);
			if (b._enabled && !b._dead && b._go.activeInHierarchy) CallMessage(b, "OnEnable", NoArgs);
		}

		internal static void Register(List<Component> cs)
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (Component c in cs)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !c._go._prefab) { behaviours.Add(b); l.Add(b); }
			}
			foreach (MonoBehaviour b in l)
				if (building) pendingAwake.Add(b);
				else if (!b._awoken && !b._dead && b._go.activeInHierarchy) Awake(b);
		}

		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || building || !b._awoken || b._dead || !b._go.activeInHierarchy) return;
			CallMessage(b, b._enabled ? "OnEnable" : "OnDisable", NoArgs);
		}

		internal static List<GameObject> Tree(GameObject g)
		{
			List<GameObject> l = new List<GameObject>();
			AddTree(g._tr, l);
			return l;
		}
		static void AddTree(Transform t, List<GameObject> l)
		{
			l.Add(t._go);
			foreach (Transform k in t._kids) AddTree(k, l);
		}
		internal static bool[] States(List<GameObject> l)
		{
			bool[] s = new bool[l.Count];
			for (int i = 0; i < s.Length; i++) s[i] = l[i].activeInHierarchy;
			return s;
		}
		internal static void Changed(List<GameObject> l, bool[] before)
		{
			if (building) return;
			for (int i = 0; i < l.Count; i++)
			{
				GameObject g = l[i];
				bool now = g.activeInHierarchy;
				if (now == before[i] || g._prefab || g._dead) continue;
				foreach (Component c in g._comps.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b._dead) continue;
					if (now) { if (!b._awoken) Awake(b); else if (b._enabled) CallMessage(b, "OnEnable", NoArgs); }
					else { if (b._awoken && b._enabled) CallMessage(b, "OnDisable", NoArgs); StopCo(b, null); }
				}
			}
		}

		internal static Type TypeByName(string name)
		{
			for (int pass = 0; pass < 2; pass++)
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
					if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
				}
				try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			}
			return null;
		}

		internal static List<Object> FindAll(Type type, bool first)
		{
			List<Object> r = new List<Object>();
			foreach (GameObject g in objects)
			{
				if (!g.activeInHierarchy) continue;
				if (type == typeof(GameObject)) r.Add(g);
				else foreach (Component c in g._comps) if (type.IsInstanceOfType(c)) r.Add(c);
				if (first && r.Count > 0) break;
			}
			return r;
		}

		// coroutines and Invoke
		internal static Coroutine StartCo(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner._dead || owner._go._prefab || !owner._go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c._owner = owner; c._it = routine; c._name = name;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static Coroutine StartNamed(MonoBehaviour owner, string method, object[] args)
		{
			object r;
			if (!Call(owner, method, args, out r)) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
			return StartCo(owner, r as IEnumerator, method);
		}

		static void Step(Coroutine c)
		{
			object y;
			try
			{
				if (!c._it.MoveNext()) { c._done = true; return; }
				y = c._it.Current;
			}
			catch (Exception e)
			{
				c._done = true;
				string n = c._it.GetType().Name;
				int a = n.IndexOf('<'), b = n.IndexOf('>');
				Report(c._owner, a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n, e);
				return;
			}
			c._frame = Time.frameCount;
			c._wait = y;
			WaitForSeconds w = y as WaitForSeconds;
			if (w != null) c._until = Time.t + w._s;
			IEnumerator sub = y as IEnumerator;
			if (sub != null) c._wait = StartCo(c._owner, sub, null);
		}

		static bool Ready(Coroutine c)
		{
			object w = c._wait;
			if (w is Coroutine) return ((Coroutine)w)._done;
			if (w is WaitForSeconds) return Time.frameCount > c._frame && Time.t >= c._until - Eps;
			if (w != null)
			{
				Type t = w.GetType();
				PropertyInfo p;
				if (!isDone.TryGetValue(t, out p))
				{
					p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
					if (p != null && p.PropertyType != typeof(bool)) p = null;
					isDone[t] = p;
				}
				if (p != null) return (bool)p.GetValue(w, null);
			}
			return Time.frameCount > c._frame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c._done) continue;
				if (c._owner._dead) { c._done = true; continue; }
				if (c._owner._go.activeInHierarchy && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(IsDone);
			foreach (Timed i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.target._dead) { invokes.Remove(i); continue; }
				if (Time.t < i.at - Eps) continue;
				if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
				if (!CallMessage((Component)i.target, i.name, NoArgs))
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}
		static bool IsDone(Coroutine c) { return c._done; }

		internal static void StopCo(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines)
				if (c._owner == (object)owner && (name == null || c._name == name)) c._done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			Timed i = new Timed();
			i.target = owner; i.name = method; i.at = Time.t + time; i.rate = rate;
			invokes.Add(i);
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(delegate(Timed i) { return i.target == (object)owner && (method == null || i.name == method); });
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (Timed i in invokes) if (i.target == (object)owner && i.name == method) return true;
			return false;
		}

		// destruction
		internal static void DestroyLater(Object obj, float t)
		{
			if ((object)obj == null) return;
			Timed d = new Timed();
			d.target = obj; d.at = Time.t + t;
			doomed.Add(d);
		}

		static void Kill(Object o)
		{
			if (o._dead) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null) KillTree(g);
			else if (c is Transform) Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
			else if (c != null) { KillComp(c, c._go.activeInHierarchy); c._go._comps.Remove(c); }
			else o._dead = true;
		}

		static void KillTree(GameObject g)
		{
			if ((object)g._tr._par != null) { g._tr._par._kids.Remove(g._tr); g._tr._par = null; }
			List<GameObject> l = Tree(g);
			bool[] act = States(l);
			for (int i = 0; i < l.Count; i++)
			{
				foreach (Component c in l[i]._comps.ToArray()) KillComp(c, act[i]);
				l[i]._dead = true;
				objects.Remove(l[i]);
			}
		}

		static void KillComp(Component c, bool active)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (active && b._awoken && b._enabled) CallMessage(b, "OnDisable", NoArgs);
				if (b._awoken) CallMessage(b, "OnDestroy", NoArgs);
				behaviours.Remove(b);
				pendingAwake.Remove(b);
				StopCo(b, null);
				CancelInvoke(b, null);
			}
			c._dead = true;
		}

		// levels
		internal static void RequestLoad(int index, string name)
		{
			levelPending = true;
			pendingLevel = index;
			pendingLevelName = name;
		}

		// The first scene of a run: as the engine does, it gets no OnLevelWasLoaded.
		public static void LoadLevelNow(int index) { Load(index, null, false); }
		public static void LoadLevelNow(string name) { Load(-1, name, false); }

		static void Load(int index, string name, bool announce = true)
		{
			if (name == null) { if (LevelNames != null && index >= 0 && index < LevelNames.Length) name = LevelNames[index]; }
			else if (LevelNames != null) index = Array.IndexOf(LevelNames, name);
			// With LevelNames left null, any index or name is passed on to SceneBuilder, whereas
			// Unity refuses a level that is not in the build settings.
			if (LevelNames != null && (index < 0 || index >= LevelNames.Length))
			{
				Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g._dead && (object)g._tr._par == null && !g._keep) KillTree(g);
			loadedLevel = index;
			loadedLevelName = name;
			bool ok = true;
			Building = true;
			// A null SceneBuilder counts as success and leaves a scene holding only the objects
			// kept across loads, where Unity would build the level's saved contents.
			try { ok = SceneBuilder == null || SceneBuilder(index, name); }
			catch (Exception e) { Console.WriteLine("Exception in SceneBuilder: " + e); }
			finally { Building = false; }
			if (!ok) Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded.");
			if (announce) BroadcastAll("OnLevelWasLoaded", index);
		}

		// Object.Instantiate: a copy of the object tree; references inside the tree point at the copies
		internal static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = original is Component ? ((Component)original)._go : original as GameObject;
			if ((object)root == null)
			{
				Object o = (Object)clone.Invoke(original, null);
				o._id = ++lastId;
				o._name = original._name + "(Clone)";
				map[original] = o;
				Fix(o, map);
				return o;
			}
			List<GameObject> originals = Tree(root), copies = new List<GameObject>();
			List<Component> comps = new List<Component>();
			foreach (GameObject g in originals)
			{
				GameObject n = new GameObject(g._name, true);
				n.tag = g.tag; n.layer = g.layer; n._act = g._act;
				map[g] = n;
				copies.Add(n);
				foreach (Component c in g._comps)
				{
					// MemberwiseClone copies every field, private and non-serialized ones
					// included, where Unity's Instantiate copies only serialized fields and leaves
					// the rest at their initial values.
					Component k = (Component)clone.Invoke(c, null);
					map[c] = k;
					n._comps.Add(k);
					comps.Add(k);
					if (k is Transform) n._tr = (Transform)k;
				}
			}
			foreach (Component k in comps)
			{
				Fix(k, map);
				k._id = ++lastId;
				MonoBehaviour b = k as MonoBehaviour;
				if (b != null) b._awoken = b._started = false;
			}
			GameObject top = copies[0];
			top._name += "(Clone)";
			top._tr._par = null;
			top._tr._lp = place ? position : root._tr.position;
			top._tr._lr = place ? rotation : root._tr.rotation;
			objects.AddRange(copies);
			Register(comps);
			return (Object)map[original];
		}

		static void Fix(object o, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				object v = f.GetValue(o), n = Remap(v, map);
				if (!ReferenceEquals(v, n)) f.SetValue(o, n);
			}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) return v;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			object r;
			if (map.TryGetValue(v, out r)) return r;
			if (v is Object) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array n = (Array)a.Clone();
				map[v] = n;
				if (n.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if (t == typeof(ArrayList) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object x in (IList)v) n.Add(Remap(x, map));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object n = clone.Invoke(v, null);
				map[v] = n;
				Fix(n, map);
				return n;
			}
			// Objects of any other class, such as dictionaries or classes not marked Serializable,
			// stay shared between original and copy; Unity does not serialize them, so its copies
			// never share them with the original.
			return v;
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] r;
			if (fields.TryGetValue(type, out r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum) l.Add(f);
			return fields[type] = l.ToArray();
		}
	}
}
