// Plain stand-in for the Unity engine (which is not rebuilt here): colliders, rigidbody, raycasts and trigger messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		// Local box (center, half extents) before the transform; the sphere overrides bounds.
		internal virtual void LocalBox(out Vector3 center, out Vector3 half) { center = Vector3.zero; half = Vector3.one * 0.5f; }

		public virtual Bounds bounds
		{
			get
			{
				Vector3 c, h;
				LocalBox(out c, out h);
				Transform t = transform;
				Vector3 s = t.lossyScale;
				Quaternion r = t.rotation;
				h = Vector3.Scale(h, s);
				Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
				Vector3 e = new Vector3(
					Math.Abs(ax.x * h.x) + Math.Abs(ay.x * h.y) + Math.Abs(az.x * h.z),
					Math.Abs(ax.y * h.x) + Math.Abs(ay.y * h.y) + Math.Abs(az.y * h.z),
					Math.Abs(ax.z * h.x) + Math.Abs(ay.z * h.y) + Math.Abs(az.z * h.z));
				return new Bounds(t.position + r * Vector3.Scale(c, s), e * 2f);
			}
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody b = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (b != null) return b;
				}
				return null;
			}
		}

		// Enabled, on an active object, and not on a rigidbody with detectCollisions off.
		internal bool Counts()
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Rigidbody b = attachedRigidbody;
			return b == null || b.detectCollisions;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 h) { c = center; h = size * 0.5f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, s), Vector3.one * (2f * r));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override void LocalBox(out Vector3 c, out Vector3 h)
		{
			c = center;
			h = Vector3.one * radius;
			h[direction] = Math.Max(radius, height * 0.5f);
		}
	}

	// A mesh collider is taken as its (settable) local bounds.
	public class MeshCollider : Collider
	{
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		internal override void LocalBox(out Vector3 c, out Vector3 h) { c = localBounds.center; h = localBounds.extents; }
	}

	/// <summary>
	/// Only these fields are kept: nothing applies velocity, gravity or collisions to the object.
	/// Unity's physics step does move the body.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool detectCollisions = true;
		public bool freezeRotation;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		internal Transform hitTransform;
		public Transform transform { get { return hitTransform; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		// The layer collision matrix: colliders of layers kept apart neither collide nor trigger each other.
		internal static bool[,] ignoredLayers = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
		}

		// Hits collider bounds (triggers too, as Unity 4 does) and terrain heights; the nearest wins.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float len = direction.magnitude;
			if (len <= 0f) return false;
			Vector3 d = direction / len;
			bool found = false;
			float best = distance;
			foreach (Collider c in WorldQuery.All<Collider>())
			{
				if (!c.Counts() || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				Vector3 n;
				// The ray is tested against each collider's world-axis bounding box, so spheres,
				// capsules, meshes and rotated boxes are hit as boxes. Unity tests each collider's
				// own shape.
				if (SlabTest(c.bounds, origin, d, out t, out n) && t <= best)
				{
					best = t;
					found = true;
					hitInfo.point = origin + d * t;
					hitInfo.normal = n;
					hitInfo.distance = t;
					hitInfo.collider = c;
					hitInfo.hitTransform = c.transform;
				}
			}
			foreach (Terrain tr in WorldQuery.All<Terrain>())
			{
				// A terrain is hit whenever it is enabled and has data, and the hit's collider
				// stays null. Unity hits a terrain only through its TerrainCollider and reports
				// that collider.
				if (!tr.enabled || tr.terrainData == null || (layerMask & (1 << tr.gameObject.layer)) == 0) continue;
				float t;
				if (TerrainHit(tr, origin, d, best, out t))
				{
					best = t;
					found = true;
					Vector3 p = origin + d * t;
					Vector3 tp = tr.transform.position, size = tr.terrainData.size;
					hitInfo.point = p;
					hitInfo.normal = tr.terrainData.GetInterpolatedNormal((p.x - tp.x) / size.x, (p.z - tp.z) / size.z);
					hitInfo.distance = t;
					hitInfo.collider = null;
					hitInfo.hitTransform = tr.transform;
				}
			}
			return found;
		}

		static bool SlabTest(Bounds b, Vector3 o, Vector3 d, out float tHit, out Vector3 normal)
		{
			tHit = 0f;
			normal = Vector3.zero;
			Vector3 min = b.min, max = b.max;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			// A ray that starts inside the box does not hit it.
			if (axis < 0 || tmin < 0f) return false;
			tHit = tmin;
			normal[axis] = d[axis] > 0f ? -1f : 1f;
			return true;
		}

		// Marches the part of the ray over the terrain's area until it passes below the surface, then refines.
		static bool TerrainHit(Terrain tr, Vector3 o, Vector3 d, float maxDist, out float tHit)
		{
			tHit = 0f;
			Vector3 p0 = tr.transform.position, size = tr.terrainData.size;
			float t0 = 0f, t1 = maxDist;
			float[] lo = { p0.x, p0.z }, hi = { p0.x + size.x, p0.z + size.z }, oo = { o.x, o.z }, dd = { d.x, d.z };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(dd[i]) < 1e-9f)
				{
					if (oo[i] < lo[i] || oo[i] > hi[i]) return false;
					continue;
				}
				float a = (lo[i] - oo[i]) / dd[i], b = (hi[i] - oo[i]) / dd[i];
				t0 = Math.Max(t0, Math.Min(a, b));
				t1 = Math.Min(t1, Math.Max(a, b));
			}
			if (t0 > t1) return false;
			if (float.IsInfinity(t1)) t1 = t0 + size.x + size.y + size.z + Math.Abs(o.y - p0.y);
			float step = Math.Max(0.05f, Math.Min(1f, (t1 - t0) / 400f));
			float prev = t0;
			if (Above(tr, o, d, t0) <= 0f) return false;
			for (float t = t0 + step; ; t += step)
			{
				if (t > t1) t = t1;
				if (Above(tr, o, d, t) <= 0f)
				{
					float a = prev, b = t;
					for (int k = 0; k < 24; k++)
					{
						float m = (a + b) * 0.5f;
						if (Above(tr, o, d, m) > 0f) a = m; else b = m;
					}
					tHit = b;
					return true;
				}
				if (t >= t1) return false;
				prev = t;
			}
		}

		static float Above(Terrain tr, Vector3 o, Vector3 d, float t)
		{
			Vector3 p = o + d * t;
			return p.y - (tr.transform.position.y + tr.SampleHeight(p));
		}
	}
}

namespace UnityEngine.StandIn
{
	// Scene lookups shared by the world parts of the stand-in.
	internal static class WorldQuery
	{
		internal static List<T> All<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go == null || !go.activeInHierarchy) continue;
				foreach (Component c in go.transform.GetComponents(typeof(T)))
					if (c != null) list.Add((T)c);
			}
			return list;
		}
	}

	// Triggers by bounds overlap, sent to both sides each fixed step (Enter once, Stay while overlapping, Exit after).
	public static class PhysicsWorld
	{
		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public bool Equals(Pair o) { return (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return a.GetHashCode() ^ b.GetHashCode(); }
		}

		static HashSet<Pair> touching = new HashSet<Pair>();
		static List<Pair> touchingInOrder = new List<Pair>();

		public static void Step()
		{
			List<Collider> cols = new List<Collider>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (Collider c in WorldQuery.All<Collider>())
				if (c.Counts()) { cols.Add(c); boxes.Add(c.bounds); }
			HashSet<Pair> now = new HashSet<Pair>();
			List<Pair> nowInOrder = new List<Pair>();
			List<Pair> entered = new List<Pair>(), stayed = new List<Pair>(), exited = new List<Pair>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// A pair qualifies when either side is a trigger, even if neither has a
					// Rigidbody. Unity sends trigger messages only when at least one of the two
					// has one.
					if (!a.isTrigger && !b.isTrigger) continue;
					if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
					Rigidbody ra = a.attachedRigidbody;
					if (ra != null && ReferenceEquals(ra, b.attachedRigidbody)) continue;
					if (Physics.ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
					// Overlap is judged on bounding boxes, not on collider shapes as in Unity.
					if (!boxes[i].Intersects(boxes[j])) continue;
					Pair p = new Pair { a = a, b = b };
					now.Add(p);
					nowInOrder.Add(p);
					(touching.Contains(p) ? stayed : entered).Add(p);
				}
			foreach (Pair p in touchingInOrder)
				if (!now.Contains(p)) exited.Add(p);
			touching = now;
			touchingInOrder = nowInOrder;
			foreach (Pair p in entered) Send(p, "OnTriggerEnter");
			foreach (Pair p in stayed) Send(p, "OnTriggerStay");
			foreach (Pair p in exited) Send(p, "OnTriggerExit");
		}

		static void Send(Pair p, string message)
		{
			SendTo(p.a, p.b, message);
			SendTo(p.b, p.a, message);
		}

		// To every behaviour of the collider's object, and of its rigidbody's object when that is another one.
		static void SendTo(Collider self, Collider other, string message)
		{
			if (self == null) return;
			GameObject go = self.gameObject;
			Rigidbody body = self.attachedRigidbody;
			Deliver(go, other, message);
			if (body != null && !ReferenceEquals(body.gameObject, go)) Deliver(body.gameObject, other, message);
		}

		static void Deliver(GameObject go, Collider other, string message)
		{
			foreach (Component c in go.transform.GetComponents(typeof(MonoBehaviour)))
				if (c != null) Engine.CallMessage(c, message, new object[] { other });
		}
	}
}
