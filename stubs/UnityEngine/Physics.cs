// Stand-in for the Unity engine: cameras, ray casts, colliders, rigidbodies, layers and the nav mesh agent. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		bool m_ortho;
		/// <summary>
		/// Fixed here, while Unity's nearClipPlane (0.3 by default) and orthographicSize (5 by
		/// default) are settable, so an orthographic view here spans one unit above and below
		/// centre.
		/// </summary>
		internal const float Near = 0.3f, OrthoSize = 1f;

		public float fieldOfView { get; set; } = 60f;
		public bool isOrthoGraphic { get { return m_ortho; } set { m_ortho = value; } }

		// The first active camera tagged or named MainCamera, else the first active camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Component c in Engine.components)
				{
					if (!(c is Camera cam) || cam.destroyed || !cam.m_enabled || !cam.go.activeInHierarchy) continue;
					// Unity's Camera.main goes by the MainCamera tag alone and gives null when no
					// enabled camera has it; this stub also takes the name and falls back to the
					// first active camera.
					if (cam.go.tag == "MainCamera" || cam.go.name == "MainCamera") return cam;
					if (first == null) first = cam;
				}
				return first;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }
		float TanHalf { get { return MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Camera-space point (x right, y up, z forward) for a screen point at depth z.
		Vector3 ScreenToLocal(Vector3 p, float z)
		{
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			if (m_ortho) return new Vector3(nx * OrthoSize * Aspect, ny * OrthoSize, z);
			return new Vector3(nx * TanHalf * Aspect * z, ny * TanHalf * z, z);
		}

		Vector3 LocalToWorld(Vector3 local) { return transform.position + transform.rotation * local; }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = LocalToWorld(ScreenToLocal(position, Near));
			Vector3 dir = m_ortho ? transform.rotation * Vector3.forward : near - transform.position;
			return new Ray(near, dir);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return LocalToWorld(ScreenToLocal(position, position.z)); }

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (m_ortho) { nx = l.x / (OrthoSize * Aspect); ny = l.y / OrthoSize; }
			else
			{
				float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
				nx = l.x / (z * TanHalf * Aspect); ny = l.y / (z * TanHalf);
			}
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
		}
	}

	/// <summary>
	/// Only collider and point are public here; Unity's RaycastHit also exposes distance, normal
	/// and more.
	/// </summary>
	public struct RaycastHit
	{
		internal Collider m_collider;
		internal Vector3 m_point;
		internal float m_distance;

		public Collider collider { get { return m_collider; } }
		public Vector3 point { get { return m_point; } }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);
		internal static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);

		// The scene's gravity (a project setting in Unity); each scene load starts from Earth's.
		public static Vector3 gravity { get; set; } = DefaultGravity;

		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray, out RaycastHit _, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool any = false;
			float best = distance;
			foreach (Component c in Engine.components)
			{
				if (!(c is Collider col) || col.destroyed || !col.go.activeInHierarchy) continue;
				if ((layerMask & (1 << (col.go.layer & 31))) == 0) continue;
				if (col.Intersect(ray, out float t) && t <= best)
				{
					best = t; any = true;
					hitInfo.m_collider = col; hitInfo.m_distance = t; hitInfo.m_point = ray.origin + ray.direction * t;
				}
			}
			return any;
		}
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "GUI", 5 },
		};
		static int s_next = 8;

		// Fixed built-in layers; any other name gets a stable number from 8 up.
		public static int NameToLayer(string layerName)
		{
			// Unity gives -1 for any name not set up in its layer settings; here a new name takes
			// the next free number up to 31, and -1 after that.
			lock (layers)
			{
				if (layerName == null) return -1;
				if (!layers.TryGetValue(layerName, out int n))
				{
					if (s_next > 31) return -1;
					n = s_next++;
					layers[layerName] = n;
				}
				return n;
			}
		}
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
		internal virtual bool Intersect(Ray ray, out float t) { t = 0f; return false; }
		// The world-space box that holds the collider.
		internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	// After each fixed step, two touching colliders of which one has a Rigidbody get OnTriggerEnter once when either is a
	// trigger, else OnCollisionEnter then OnCollisionStay; the rigidbody is pushed out of the solid one and loses its speed into it.
	internal static class Contacts
	{
		/// <summary>
		/// Pairs missing from a later step are dropped silently: OnTriggerStay, OnTriggerExit and
		/// OnCollisionExit, which Unity sends, never go out here.
		/// </summary>
		static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { s_touching.Clear(); }

		static Rigidbody BodyOf(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
				if (rb != null) return rb;
			}
			return null;
		}

		internal static void Step()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && !col.destroyed) all.Add(col);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int ai = 0; ai < all.Count; ai++)
			{
				Collider a = all[ai];
				Rigidbody rb = BodyOf(a);
				if (rb == null) continue;
				for (int bi = 0; bi < all.Count; bi++)
				{
					Collider b = all[bi];
					if (bi == ai) continue;
					Rigidbody other = BodyOf(b);
					if (other == rb || (other != null && bi < ai)) continue;
					Vector3 normal;
					float depth;
					if (!Overlap(a, b, out normal, out depth)) continue;
					(Collider, Collider) key = (a, b);
					now.Add(key);
					bool was = s_touching.Contains(key);
					if (a.isTrigger || b.isTrigger)
					{
						if (was) continue;
						Engine.SendMessage(a.gameObject, "OnTriggerEnter", b, true, SendMessageOptions.DontRequireReceiver);
						Engine.SendMessage(b.gameObject, "OnTriggerEnter", a, true, SendMessageOptions.DontRequireReceiver);
						continue;
					}
					rb.transform.position = rb.transform.position + normal * depth;
					float into = Vector3.Dot(rb.velocity, normal);
					if (into < 0f) rb.velocity = rb.velocity - normal * into;
					string msg = was ? "OnCollisionStay" : "OnCollisionEnter";
					Engine.SendMessage(a.gameObject, msg, new Collision { m_gameObject = b.gameObject }, true, SendMessageOptions.DontRequireReceiver);
					Engine.SendMessage(b.gameObject, msg, new Collision { m_gameObject = a.gameObject }, true, SendMessageOptions.DontRequireReceiver);
				}
			}
			s_touching = now;
		}

		// Whether a touches b; normal points from b towards a, depth is how far a must move along it to leave b.
		static bool Overlap(Collider a, Collider b, out Vector3 normal, out float depth)
		{
			normal = Vector3.up;
			depth = 0f;
			if (a is SphereCollider sa && b is BoxCollider bb) return SphereBox(sa, bb, out normal, out depth);
			if (a is BoxCollider ba && b is SphereCollider sb)
			{
				bool hit = SphereBox(sb, ba, out normal, out depth);
				normal = -normal;
				return hit;
			}
			// Any other pair, sphere with sphere included, is tested by world-axis bounding boxes,
			// so rotated boxes and spheres touch whenever those boxes overlap; Unity tests the
			// real shapes.
			Vector3 amin, amax, bmin, bmax;
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			float[] push = { bmax.x - amin.x, amax.x - bmin.x, bmax.y - amin.y, amax.y - bmin.y, bmax.z - amin.z, amax.z - bmin.z };
			Vector3[] dirs = { Vector3.right, -Vector3.right, Vector3.up, Vector3.down, Vector3.forward, -Vector3.forward };
			int best = 0;
			for (int i = 0; i < 6; i++)
			{
				if (push[i] <= 0f) return false;
				if (push[i] < push[best]) best = i;
			}
			normal = dirs[best];
			depth = push[best];
			return true;
		}

		static bool SphereBox(SphereCollider s, BoxCollider b, out Vector3 normal, out float depth)
		{
			normal = Vector3.up;
			depth = 0f;
			Vector3 smin, smax;
			s.Bounds(out smin, out smax);
			Vector3 c = (smin + smax) * 0.5f;
			float r = (smax.x - smin.x) * 0.5f;
			Transform bt = b.transform;
			Vector3 local = bt.InverseTransformPoint(c);
			Vector3 half = b.size * 0.5f;
			Vector3 min = b.center - half, max = b.center + half;
			Vector3 closest = new Vector3(Mathf.Clamp(local.x, min.x, max.x), Mathf.Clamp(local.y, min.y, max.y), Mathf.Clamp(local.z, min.z, max.z));
			if (closest == local)
			{
				// The centre is inside: leave through the nearest face.
				float[] gaps = { max.x - local.x, local.x - min.x, max.y - local.y, local.y - min.y, max.z - local.z, local.z - min.z };
				Vector3[] dirs = { Vector3.right, -Vector3.right, Vector3.up, Vector3.down, Vector3.forward, -Vector3.forward };
				int best = 0;
				for (int i = 1; i < 6; i++) if (gaps[i] < gaps[best]) best = i;
				Vector3 face = local + dirs[best] * gaps[best];
				Vector3 worldFace = bt.TransformPoint(face);
				normal = (bt.rotation * dirs[best]).normalized;
				depth = Vector3.Distance(worldFace, c) + r;
				return true;
			}
			Vector3 worldClosest = bt.TransformPoint(closest);
			Vector3 away = c - worldClosest;
			float dist = away.magnitude;
			if (dist >= r) return false;
			normal = away / dist;
			depth = r - dist;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Transform tr = transform;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
				Vector3 w = tr.TransformPoint(corner);
				min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
				max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
			}
		}

		internal override bool Intersect(Ray ray, out float t)
		{
			t = 0f;
			Transform tr = transform;
			Vector3 o = tr.InverseTransformPoint(ray.origin);
			Vector3 d = tr.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < mins[i] || os[i] > maxs[i]) return false;
					continue;
				}
				float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
				if (a > b) { float s = a; a = b; b = s; }
				if (a > tmin) tmin = a;
				if (b < tmax) tmax = b;
				if (tmin > tmax) return false;
			}
			if (tmin < 0f) return false;
			t = tmin;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 e = new Vector3(r, r, r);
			min = transform.position - e;
			max = transform.position + e;
		}

		internal override bool Intersect(Ray ray, out float t)
		{
			t = 0f;
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 oc = ray.origin - transform.position;
			float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - c;
			if (c < 0f || disc < 0f) return false;
			t = -b - MathF.Sqrt(disc);
			return t >= 0f;
		}
	}

	/// <summary>
	/// Only gameObject is given; Unity's Collision also carries contacts, relative velocity and the
	/// collider.
	/// </summary>
	public class Collision
	{
		internal GameObject m_gameObject;
		internal Collision() { }
		public GameObject gameObject { get { return m_gameObject; } }
	}

	public class Rigidbody : Component
	{
		Vector3 m_velocity;
		bool m_sleeping;

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; m_sleeping = false; } }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		/// <summary>
		/// Stored but not applied: bodies here never rotate, while Unity uses angular drag on
		/// angular velocity.
		/// </summary>
		public float angularDrag { get; set; } = 0.05f;

		public void AddForce(Vector3 force)
		{
			m_velocity = m_velocity + force * (Time.fixedDeltaTime / (mass > 0f ? mass : 1f));
			m_sleeping = false;
		}

		public void Sleep() { m_sleeping = true; m_velocity = Vector3.zero; }
		public void WakeUp() { m_sleeping = false; }
		public bool IsSleeping() { return m_sleeping; }

		internal override void EngineFixedUpdate(float dt)
		{
			// A body sleeps only after Sleep(); Unity also sleeps slow bodies by itself.
			if (m_sleeping) return;
			if (useGravity) m_velocity = m_velocity + Physics.gravity * dt;
			if (drag > 0f) m_velocity = m_velocity * Mathf.Max(0f, 1f - drag * dt);
			transform.position = transform.position + m_velocity * dt;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3 m_destination;
		bool m_hasPath;

		public Vector3 destination
		{
			get { return m_hasPath ? m_destination : transform.position; }
			set { m_destination = value; m_hasPath = true; }
		}
		public float speed { get; set; } = 3.5f;
		public float remainingDistance { get { return m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; } }

		internal override void EngineUpdate(float dt)
		{
			if (!m_enabled || !m_hasPath) return;
			Vector3 to = m_destination - transform.position;
			float d = to.magnitude, stepLen = speed * dt;
			// Moves straight at full speed with no mesh, acceleration or turning; Unity's agent
			// follows a nav mesh path, accelerates and rotates.
			transform.position = d <= stepLen ? m_destination : transform.position + to * (stepLen / d);
		}
	}
}
