// Stand-in for Unity's engine (UnityEngine): plain physics (Rigidbody moves by velocity and is held at solid colliders, box overlaps send trigger/collision messages, Raycast). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Held only: nothing turns a body here, and the scripts freeze no position.
	[Flags]
	public enum RigidbodyConstraints { FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public bool isKinematic { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The Rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.p)
				{
					Rigidbody r = t.go.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		// The world box around the collider (a box or a sphere: the game uses no other).
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale;
				if (this is SphereCollider sphere)
				{
					float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
					return new Bounds(t.TransformPoint(sphere.center), Vector3.one * (2f * sphere.radius * k));
				}
				var box = (BoxCollider)this;
				Vector3 h = Vector3.Scale(box.size, s) * 0.5f;
				Quaternion r = t.rotation;
				Vector3 ax = r * new Vector3(h.x, 0f, 0f), ay = r * new Vector3(0f, h.y, 0f), az = r * new Vector3(0f, 0f, h.z);
				var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(t.TransformPoint(box.center), e * 2f);
			}
		}

		internal bool Live { get { return enabled && !destroyed && !go.destroyed && !go.asset && go.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
	}

	// What OnCollisionEnter gets: the other side.
	public class Collision
	{
		public Collider collider { get; }
		public Rigidbody rigidbody { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }

		internal Collision(Collider other)
		{
			collider = other;
			rigidbody = other.attachedRigidbody;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		// overlapping collider pairs (key: the two ids, lower first)
		static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void Clear() { touching.Clear(); }

		static List<Collider> LiveColliders(List<Rigidbody> bodies)
		{
			var list = new List<Collider>();
			foreach (GameObject g in Engine.objects)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.comps)
					{
						if (c is Collider k && k.enabled)
							list.Add(k);
						else if (bodies != null && c is Rigidbody r)
							bodies.Add(r);
					}
			return list;
		}

		// how far boxes may sink into each other and still count as only touching
		const float Skin = 1e-3f;

		// One fixed step: bodies move by their velocity, then overlaps are compared with the last step's.
		internal static void Step(float dt)
		{
			var bodies = new List<Rigidbody>();
			List<Collider> cols = LiveColliders(bodies);
			List<Bounds> walls = null; // gathered once, when a body first moves
			foreach (Rigidbody r in bodies)
			{
				Vector3 v = r.velocity;
				if (!r.isKinematic && (v.x != 0f || v.y != 0f || v.z != 0f))
					Move(r, v * dt, cols, walls ??= Walls(cols));
			}
			int n = cols.Count;
			var box = new Bounds[n];
			var body = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				box[i] = cols[i].bounds;
				body[i] = cols[i].attachedRigidbody;
			}
			var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < n; i++)
			{
				if ((object)body[i] == null)
					continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || ((object)body[j] != null && j < i) || ReferenceEquals(body[i], body[j]) || !Overlap(box[i].min, box[i].max, box[j], Skin))
						continue;
					Collider a = cols[i], b = cols[j];
					if (a.id > b.id)
					{
						Collider t = a; a = b; b = t;
					}
					now[((long)a.id << 32) | (uint)b.id] = new KeyValuePair<Collider, Collider>(a, b);
				}
			}
			var ended = new List<KeyValuePair<Collider, Collider>>();
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key))
					ended.Add(pair.Value);
			var began = new List<KeyValuePair<Collider, Collider>>();
			foreach (var pair in now)
				if (!touching.ContainsKey(pair.Key))
					began.Add(pair.Value);
			touching = now;
			foreach (var pair in ended)
				if (pair.Key.Live && pair.Value.Live)
					Tell(pair.Key, pair.Value, "Exit");
			foreach (var pair in began)
				Tell(pair.Key, pair.Value, "Enter");
		}

		// The boxes of the solid colliders on no rigidbody (obstacles, cars' bodies): nothing moves them in a step.
		static List<Bounds> Walls(List<Collider> cols)
		{
			var walls = new List<Bounds>();
			foreach (Collider c in cols)
				if (!c.isTrigger && (object)c.attachedRigidbody == null)
					walls.Add(c.bounds);
			return walls;
		}

		// Moves a body by STEP one axis at a time. Its solid colliders stop at the near face of a wall,
		// as a contact holds them, and slide along it; one already inside is let go. No bounce, friction or turn.
		static void Move(Rigidbody r, Vector3 step, List<Collider> cols, List<Bounds> walls)
		{
			var own = new List<Collider>();
			foreach (Collider c in cols)
				if (!c.isTrigger && ReferenceEquals(c.attachedRigidbody, r))
					own.Add(c);
			for (int k = 0; k < 3; k++)
			{
				float d = step[k];
				if (d == 0f)
					continue;
				foreach (Collider c in own)
				{
					Bounds a = c.bounds;
					foreach (Bounds b in walls)
						if (!Overlap(a.min, a.max, b, -Skin) && Overlap(a.min + Along(k, d), a.max + Along(k, d), b, -Skin))
							d = d > 0f ? Math.Max(0f, b.min[k] - a.max[k]) : Math.Min(0f, b.max[k] - a.min[k]);
				}
				r.transform.position += Along(k, d);
			}
		}

		static Vector3 Along(int axis, float d)
		{
			return new Vector3(axis == 0 ? d : 0f, axis == 1 ? d : 0f, axis == 2 ? d : 0f);
		}

		// The box LO..HI and B overlap: touching within MARGIN counts (Skin), or they must sink deeper than it (-Skin).
		static bool Overlap(Vector3 lo, Vector3 hi, Bounds b, float margin)
		{
			Vector3 b0 = b.min, b1 = b.max;
			return lo.x <= b1.x + margin && b0.x <= hi.x + margin && lo.y <= b1.y + margin && b0.y <= hi.y + margin && lo.z <= b1.z + margin && b0.z <= hi.z + margin;
		}

		static void Tell(Collider a, Collider b, string what)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			string message = (trigger ? "OnTrigger" : "OnCollision") + what;
			Tell(a, b, message, trigger);
			Tell(b, a, message, trigger);
		}

		// To the collider's object, and to its Rigidbody's object when that is a parent.
		static void Tell(Collider self, Collider other, string message, bool trigger)
		{
			var args = new object[] { trigger ? (object)other : new Collision(other) };
			Engine.Send(self.gameObject, message, args);
			Rigidbody r = self.attachedRigidbody;
			if (r != null && r.gameObject != self.gameObject)
				Engine.Send(r.gameObject, message, args);
		}

		// The nearest collider box the ray enters within maxDistance (boxes holding the origin are not hit).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			Vector3 o = ray.origin, d = ray.direction;
			foreach (Collider c in LiveColliders(null))
			{
				Bounds b = c.bounds;
				if (b.Contains(o))
					continue;
				float near = 0f, far = float.MaxValue;
				Vector3 lo = b.min, hi = b.max;
				bool miss = false;
				for (int k = 0; k < 3 && !miss; k++)
				{
					float ok = o[k], dk = d[k];
					if (Math.Abs(dk) < 1e-9f)
					{
						miss = ok < lo[k] || ok > hi[k];
						continue;
					}
					float t1 = (lo[k] - ok) / dk, t2 = (hi[k] - ok) / dk;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (!miss && near <= best)
				{
					best = near;
					hitInfo = new RaycastHit { collider = c };
				}
			}
			return hitInfo.collider != null;
		}
	}
}
