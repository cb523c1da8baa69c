// Plain stand-in for the Unity engine (which is not rebuilt here): Transform, the parent-child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 _lp;
		internal Quaternion _lr = Quaternion.identity;
		internal Vector3 _ls = new Vector3(1f, 1f, 1f);
		internal Transform _par;
		internal List<Transform> _kids = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return _lp; } set { _lp = value; } }
		public Quaternion localRotation { get { return _lr; } set { _lr = value; } }
		public Vector3 localScale { get { return _ls; } set { _ls = value; } }
		public Vector3 localEulerAngles { get { return _lr.eulerAngles; } set { _lr = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 position
		{
			get { return (object)_par == null ? _lp : _par.TransformPoint(_lp); }
			set { _lp = (object)_par == null ? value : _par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)_par == null ? _lr : _par.rotation * _lr; }
			set { _lr = (object)_par == null ? value : Quaternion.Inverse(_par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		/// <summary>
		/// Scales multiply axis by axis and ignore any rotation between parent and child. A child
		/// turned under a non-uniformly scaled parent therefore gets a different lossyScale than in
		/// Unity, which derives it from the world matrix.
		/// </summary>
		public Vector3 lossyScale { get { return (object)_par == null ? _ls : Vector3.Scale(_par.lossyScale, _ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return _par; }
			set
			{
				if ((object)value == (object)_par) return;
				for (Transform t = value; (object)t != null; t = t._par)
					if (t == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				List<GameObject> l = Engine.Tree(_go);
				bool[] before = Engine.States(l);
				if ((object)_par != null) _par._kids.Remove(this);
				_par = value;
				if ((object)value != null) value._kids.Add(this);
				position = wp;
				rotation = wr;
				_ls = (object)value == null ? ws : Div(ws, value.lossyScale);
				Engine.Changed(l, before);
			}
		}
		public Transform root { get { Transform t = this; while ((object)t._par != null) t = t._par; return t; } }
		public int childCount { get { return _kids.Count; } }
		public Transform GetChild(int index) { return _kids[index]; }
		public IEnumerator GetEnumerator() { return _kids.ToArray().GetEnumerator(); }
		public void DetachChildren() { foreach (Transform k in _kids.ToArray()) k.parent = null; }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform f = null;
				foreach (Transform k in t._kids) if (k._go._name == part) { f = k; break; }
				if ((object)f == null) return null;
				t = f;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = _lp + _lr * Vector3.Scale(_ls, position);
			return (object)_par == null ? v : _par.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if ((object)_par != null) position = _par.InverseTransformPoint(position);
			return Div(Quaternion.Inverse(_lr) * (position - _lp), _ls);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }
		public void Rotate(Vector3 eulerAngles) { _lr = _lr * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0f || d.y != 0f || d.z != 0f) rotation = Quaternion.LookRotation(d);
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}
