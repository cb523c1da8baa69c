// Plain stand-in for the Unity engine (which is not rebuilt here): Object, GameObject, Component, Behaviour, MonoBehaviour, coroutine types and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		internal string _name = "";
		internal int _id = ++Engine.lastId;
		internal bool _dead;

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return _id; }
		// As the engine's: the instance id, so that hash tables keyed by objects keep one order from run to run.
		public override int GetHashCode() { return _id; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o._dead; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool na = IsNull(a), nb = IsNull(b);
			return na || nb ? na && nb : (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Engine.Copy(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Copy(original, true, position, rotation); }
		public static void Destroy(Object obj) { Engine.DestroyLater(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }
		public static void DestroyObject(Object obj) { Engine.DestroyLater(obj, 0f); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target is Component ? ((Component)target)._go : target as GameObject;
			if ((object)g != null) g._tr.root._go._keep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			List<Object> l = Engine.FindAll(type, true);
			return l.Count > 0 ? l[0] : null;
		}
		// As the engine does, the array is of the asked type, so callers may cast it to that type's array.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> l = Engine.FindAll(type, false);
			Object[] a = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, l.Count) : new Object[l.Count];
			l.CopyTo(a);
			return a;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _comps = new List<Component>();
		internal Transform _tr;
		internal bool _act = true, _prefab, _keep;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			_name = name;
			_tr = new Transform();
			_tr._go = this;
			_comps.Add(_tr);
			Engine.objects.Add(this);
		}
		internal GameObject(string name, bool bare) { _name = name; }

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return _tr; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool activeSelf { get { return _act; } }
		public bool activeInHierarchy { get { return _act && (_tr == null || (object)_tr._par == null || _tr._par._go.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (_act == value) return;
			List<GameObject> l = Engine.Tree(this);
			bool[] before = Engine.States(l);
			_act = value;
			Engine.Changed(l, before);
		}
		public void SetActiveRecursively(bool state)
		{
			List<GameObject> l = Engine.Tree(this);
			bool[] before = Engine.States(l);
			foreach (GameObject g in l) g._act = state;
			Engine.Changed(l, before);
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			string[] parts = name.Split('/');
			foreach (GameObject g in Engine.objects)
			{
				if (g._name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g._tr;
				int i = parts.Length - 2;
				for (; i >= 0 && parts[i] != ""; i--)
				{
					t = t._par;
					if ((object)t == null || t._go._name != parts[i]) break;
				}
				if (i < 0 || (parts[i] == "" && i == 0 && (object)t._par == null)) return g;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			GameObject[] a = FindGameObjectsWithTag(tag);
			return a.Length > 0 ? a[0] : null;
		}
		/// <summary>
		/// A tag that is not defined just matches nothing here, unlike Unity, which throws for an
		/// undefined tag in this call and in FindWithTag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) l.Add(g);
			return l.ToArray();
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + componentType + " to " + _name);
				return null;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.type != null && (object)GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c._go = this;
			_comps.Add(c);
			Engine.Register(new List<Component> { c });
			return c;
		}
		public Component AddComponent(string className)
		{
			Type t = Engine.TypeByName(className);
			if (t == null) { Debug.LogError("AddComponent: no script class named '" + className + "'"); return null; }
			return AddComponent(t);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in _comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in _comps) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			List<Component> l = new List<Component>();
			foreach (Component c in _comps) if (type.IsInstanceOfType(c)) l.Add(c);
			return l.ToArray();
		}
		public Component GetComponentInChildren(Type type)
		{
			Component[] a = GetComponentsInChildren(type);
			return a.Length > 0 ? a[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> l = new List<Component>();
			foreach (GameObject g in Engine.Tree(this)) if (g.activeInHierarchy) l.AddRange(g.GetComponents(type));
			return l.ToArray();
		}

		bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool r = false;
			foreach (Component c in _comps.ToArray()) if (Engine.CallMessage(c, methodName, new object[] { value })) r = true;
			return r;
		}
		static void Require(bool received, string methodName, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Require(Deliver(methodName, value), methodName, options); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool r = false;
			for (Transform t = _tr; (object)t != null; t = t._par) if (t._go.Deliver(methodName, value)) r = true;
			Require(r, methodName, options);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool r = false;
			foreach (GameObject g in Engine.Tree(this)) if (g.Deliver(methodName, parameter)) r = true;
			Require(r, methodName, options);
		}
	}

	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return (object)_go == null ? null : _go._tr; } }
		public override string name { get { return (object)_go == null ? _name : _go._name; } set { if ((object)_go == null) _name = value; else _go._name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public bool active { get { return _go.active; } set { _go.active = value; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Component GetComponent(Type type) { return _go.GetComponent(type); }
		public Component GetComponent(string type) { return _go.GetComponent(type); }
		public T GetComponent<T>() { return (object)_go == null ? default(T) : _go.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return _go.GetComponents(type); }
		public Component GetComponentInChildren(Type t) { return _go.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type t) { return _go.GetComponentsInChildren(t); }
		public void SendMessage(string methodName) { _go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value) { _go.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { _go.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { _go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { _go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { _go.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; Engine.EnabledChanged(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;

		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCo(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCo(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return Engine.StartNamed(this, methodName, new object[0]); }
		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartNamed(this, methodName, new object[] { value }); }
		public void StopCoroutine(string methodName) { Engine.StopCo(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCo(this, null); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _s;
		public WaitForSeconds(float seconds) { _s = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _it;
		internal string _name;
		internal bool _done;
		internal object _wait;
		internal double _until;
		internal int _frame;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool _done = true;
		internal AsyncOperation() { }
		public bool isDone { get { return _done; } }
		/// <summary>
		/// Progress is only 0 or 1 here, unlike Unity, where it passes through values in between
		/// while the operation runs.
		/// </summary>
		public float progress { get { return _done ? 1f : 0f; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is discarded; Unity uses it to place the script in the editor's Add
		/// Component menu.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}
}
