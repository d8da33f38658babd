// Stand-in for Unity's 2D physics (Box2D underneath in Unity), kept plain: box and circle colliders as axis-aligned
// shapes (offset, size, radius, scaled by the transform), Rigidbody2D with gravity, velocity, forces and isKinematic,
// the layer collision matrix, trigger/collision messages (as Box2D: a pair needs a dynamic body on one side), a simple
// push-out for solid contacts, and the query the code calls (Linecast).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
	public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public float drag;
		public bool isKinematic;
		public bool fixedAngle;
		public bool simulated = true;
		public RigidbodyInterpolation2D interpolation;
		public CollisionDetectionMode2D collisionDetectionMode;
		internal Vector2 force;
		bool sleeping;

		public Vector2 position { get { return transform.position; } set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); } }
		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f;
			sleeping = false;
		}

		internal bool Dynamic { get { return !isKinematic && simulated; } }

		internal void Integrate(float dt, bool lastSubstep = true)
		{
			if (!simulated || sleeping) { force = Vector2.zero; return; }
			if (!isKinematic)
			{
				velocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
				if (drag > 0f) velocity *= 1f / (1f + dt * drag);
			}
			if (lastSubstep) force = Vector2.zero;
			// A kinematic body keeps its velocity but is never moved by it here, whereas Unity
			// moves a kinematic Rigidbody2D by the velocity it is given.
			if (!isKinematic && (velocity.x != 0f || velocity.y != 0f))
			{
				Vector3 p = transform.position;
				transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
			}
			if (!fixedAngle && angularVelocity != 0f) transform.Rotate(0f, 0f, angularVelocity * dt, Space.World);
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Vector2 center { get { return offset; } set { offset = value; } }

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentT)
				{
					Rigidbody2D rb = t.go.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
		internal bool Live { get { return enabledFlag && !destroyed && go.activeInHierarchy; } }
		internal Vector2 WorldCenter { get { return transform.TransformPoint(new Vector3(offset.x, offset.y, 0f)); } }
		internal abstract void Box(out Vector2 min, out Vector2 max);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		/// <summary>
		/// The box stays axis-aligned: its size is scaled by lossyScale but the transform's
		/// rotation is ignored, whereas Unity turns a BoxCollider2D with its transform. Overlap and
		/// Linecast both work with this unrotated box.
		/// </summary>
		internal override void Box(out Vector2 min, out Vector2 max)
		{
			Vector3 s = transform.lossyScale;
			Vector2 half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
			Vector2 c = WorldCenter;
			min = c - half; max = c + half;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal override void Box(out Vector2 min, out Vector2 max)
		{
			Vector2 c = WorldCenter; float r = WorldRadius;
			min = c - new Vector2(r, r); max = c + new Vector2(r, r);
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Collider2D collider, otherCollider;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
		public bool enabled { get { return true; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	public struct RaycastHit2D
	{
		public Vector2 point, normal, centroid;
		public float distance, fraction;
		public Collider2D collider { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool raycastsHitTriggers = true;

		internal static List<Collider2D> colliders = new List<Collider2D>();
		static bool[,] ignore = new bool[32, 32];

		struct Pair : IEquatable<Pair>
		{
			public Collider2D a, b;
			public bool trigger;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override int GetHashCode() { return a.GetInstanceID() * 7919 + b.GetInstanceID(); }
		}
		static HashSet<Pair> touching = new HashSet<Pair>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignoreIt)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) { Debug.LogError("IgnoreLayerCollision: layer numbers must be between 0 and 31"); return; }
			ignore[layer1, layer2] = ignore[layer2, layer1] = ignoreIt;
		}

		static Pair Order(Collider2D a, Collider2D b, bool trigger)
		{
			Pair p = new Pair();
			if (a.GetInstanceID() < b.GetInstanceID()) { p.a = a; p.b = b; } else { p.a = b; p.b = a; }
			p.trigger = trigger;
			return p;
		}

		internal static void ResetState()
		{
			colliders.Clear();
			touching.Clear();
			ignore = new bool[32, 32];
			gravity = new Vector2(0f, -9.81f);
		}

		// One fixed step: move the bodies, find the touching pairs, push solid ones apart, send the messages.
		internal static void Simulate(float dt)
		{
			HashSet<Rigidbody2D> bodies = new HashSet<Rigidbody2D>();
			List<Collider2D> live = new List<Collider2D>();
			List<Rigidbody2D> owners = new List<Rigidbody2D>();
			foreach (Collider2D c in colliders) if (c.Live) live.Add(c);
			float fastest = 0f;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				if (rb != null && bodies.Add(rb) && rb.simulated) fastest = Mathf.Max(fastest, (rb.velocity + gravity * (rb.isKinematic ? 0f : rb.gravityScale) * dt).magnitude * dt);
			}
			foreach (Collider2D c in live) owners.Add(c.attachedRigidbody);

			// Box2D sweeps fast bodies (no tunnelling through thin ground): here, sub-steps of at most a quarter unit.
			int steps = Mathf.Clamp(Mathf.CeilToInt(fastest / 0.25f), 1, 32);
			HashSet<Pair> now = new HashSet<Pair>();
			for (int step = 1; step <= steps; step++)
			{
				foreach (Rigidbody2D rb in bodies) rb.Integrate(dt / steps, step == steps);
				for (int i = 0; i < live.Count; i++)
					for (int j = i + 1; j < live.Count; j++)
					{
						Collider2D a = live[i], b = live[j];
						Rigidbody2D ra = owners[i], rbb = owners[j];
						if (ra == rbb) continue;
						if (!((ra != null && ra.Dynamic) || (rbb != null && rbb.Dynamic))) continue;
						if (ignore[a.go.layer & 31, b.go.layer & 31]) continue;
						Vector2 push;
						if (!Overlap(a, b, out push)) continue;
						Pair p = Order(a, b, a.isTrigger || b.isTrigger);
						now.Add(p);
						if (!p.trigger) Separate(a, ra, b, rbb, push);
					}
			}

			List<Pair> entered = new List<Pair>(), stayed = new List<Pair>(), exited = new List<Pair>();
			foreach (Pair p in now) (touching.Contains(p) ? stayed : entered).Add(p);
			foreach (Pair p in touching) if (!now.Contains(p)) exited.Add(p);
			touching = now;
			foreach (Pair p in exited) Send(p, p.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
			foreach (Pair p in entered) Send(p, p.trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
			foreach (Pair p in stayed) Send(p, p.trigger ? "OnTriggerStay2D" : "OnCollisionStay2D");
		}

		static void Send(Pair p, string message)
		{
			SendTo(p.a, p.b, message, p.trigger);
			SendTo(p.b, p.a, message, p.trigger);
		}

		static void SendTo(Collider2D self, Collider2D other, string message, bool trigger)
		{
			if (self.destroyed) return;
			object arg = other;
			if (!trigger)
			{
				Collision2D c = new Collision2D();
				c.collider = other; c.rigidbody = other.destroyed ? null : other.attachedRigidbody;
				Rigidbody2D mine = self.attachedRigidbody;
				c.relativeVelocity = (c.rigidbody != null ? c.rigidbody.velocity : Vector2.zero) - (mine != null ? mine.velocity : Vector2.zero);
				ContactPoint2D cp = new ContactPoint2D();
				cp.collider = other; cp.otherCollider = self;
				// A single contact at the midpoint of the two collider centres is reported,
				// whereas Unity reports the points where the two shapes actually touch.
				cp.point = self.destroyed || other.destroyed ? Vector2.zero : (self.WorldCenter + other.WorldCenter) * 0.5f;
				c.contacts = new ContactPoint2D[] { cp };
				arg = c;
			}
			Engine.SendToObject(self.go, message, arg);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.go != self.go) Engine.SendToObject(rb.go, message, arg);
		}

		// push: how far b must move (or a the other way) to stop overlapping.
		static bool Overlap(Collider2D a, Collider2D b, out Vector2 push)
		{
			push = Vector2.zero;
			CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
			if (ca != null && cb != null)
			{
				Vector2 d = cb.WorldCenter - ca.WorldCenter;
				float r = ca.WorldRadius + cb.WorldRadius, m = d.magnitude;
				if (m >= r) return false;
				push = (m > 1E-06f ? d / m : Vector2.up) * (r - m);
				return true;
			}
			if (ca != null || cb != null)
			{
				CircleCollider2D circle = ca ?? cb;
				Collider2D box = ca != null ? b : a;
				Vector2 min, max, c = circle.WorldCenter;
				box.Box(out min, out max);
				Vector2 q = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y));
				Vector2 d = c - q;
				float r = circle.WorldRadius, m = d.magnitude;
				if (m >= r) return false;
				Vector2 outward = m > 1E-06f ? d / m * (r - m) : BoxPush(min, max, c - new Vector2(r, r), c + new Vector2(r, r));
				push = ca != null ? -outward : outward;   // push moves b away from a
				return true;
			}
			Vector2 amin, amax, bmin, bmax;
			a.Box(out amin, out amax); b.Box(out bmin, out bmax);
			if (amax.x <= bmin.x || bmax.x <= amin.x || amax.y <= bmin.y || bmax.y <= amin.y) return false;
			push = BoxPush(amin, amax, bmin, bmax);
			return true;
		}

		// Smallest move of box b out of box a.
		static Vector2 BoxPush(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax)
		{
			float right = amax.x - bmin.x, left = bmax.x - amin.x, up = amax.y - bmin.y, down = bmax.y - amin.y;
			float m = Mathf.Min(Mathf.Min(right, left), Mathf.Min(up, down));
			if (m == up) return new Vector2(0f, up);
			if (m == down) return new Vector2(0f, -down);
			if (m == right) return new Vector2(right, 0f);
			return new Vector2(-left, 0f);
		}

		// As Box2D: the move and the stopping impulse are shared by inverse mass (a light body barely moves a heavy one);
		// static and kinematic bodies have none.
		static void Separate(Collider2D a, Rigidbody2D ra, Collider2D b, Rigidbody2D rb, Vector2 push)
		{
			float ia = ra != null && ra.Dynamic ? 1f / Mathf.Max(ra.mass, 1E-04f) : 0f, ib = rb != null && rb.Dynamic ? 1f / Mathf.Max(rb.mass, 1E-04f) : 0f;
			Vector2 n = push.normalized;
			float approach = Vector2.Dot((ib > 0f ? rb.velocity : Vector2.zero) - (ia > 0f ? ra.velocity : Vector2.zero), n);
			// The impulse only cancels the approach speed along the push direction, with no bounce
			// or sliding friction, whereas Unity also applies the friction and bounciness of the
			// colliders' physics materials.
			float j = approach < 0f ? -approach / (ia + ib) : 0f;
			if (ia > 0f) { ra.position = ra.position - push * (ia / (ia + ib)); ra.velocity -= n * (j * ia); }
			if (ib > 0f) { rb.position = rb.position + push * (ib / (ia + ib)); rb.velocity += n * (j * ib); }
		}

		// --- queries ---
		static bool Wanted(Collider2D c, int layerMask) { return c.Live && ((1 << (c.go.layer & 31)) & layerMask) != 0 && (raycastsHitTriggers || !c.isTrigger); }

		internal static bool Contains(Collider2D c, Vector2 p)
		{
			CircleCollider2D circle = c as CircleCollider2D;
			if (circle != null) return (p - circle.WorldCenter).sqrMagnitude <= circle.WorldRadius * circle.WorldRadius;
			Vector2 min, max;
			c.Box(out min, out max);
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.MaxValue;
			Vector2 d = end - start;
			foreach (Collider2D c in colliders.ToArray())
			{
				if (!Wanted(c, layerMask)) continue;
				float t; Vector2 n;
				if (!Segment(c, start, d, out t, out n) || t >= bestT) continue;
				bestT = t;
				best = new RaycastHit2D();
				best.collider = c; best.fraction = t; best.point = start + d * t; best.normal = n; best.distance = d.magnitude * t; best.centroid = best.point;
			}
			return best;
		}

		// Segment start + d*t, t in [0,1], against a collider; a start inside counts as a hit at t = 0.
		static bool Segment(Collider2D c, Vector2 s, Vector2 d, out float t, out Vector2 normal)
		{
			t = 0f; normal = Vector2.zero;
			if (Contains(c, s)) { normal = -d.normalized; return true; }
			CircleCollider2D circle = c as CircleCollider2D;
			if (circle != null)
			{
				Vector2 f = s - circle.WorldCenter;
				float r = circle.WorldRadius, A = Vector2.Dot(d, d), B = 2f * Vector2.Dot(f, d), C = Vector2.Dot(f, f) - r * r;
				float disc = B * B - 4f * A * C;
				if (A < 1E-12f || disc < 0f) return false;
				t = (-B - Mathf.Sqrt(disc)) / (2f * A);
				if (t < 0f || t > 1f) return false;
				normal = (s + d * t - circle.WorldCenter).normalized;
				return true;
			}
			Vector2 min, max;
			c.Box(out min, out max);
			float tmin = 0f, tmax = 1f;
			Vector2 n = Vector2.zero;
			for (int axis = 0; axis < 2; axis++)
			{
				float sv = s[axis], dv = d[axis], lo = min[axis], hi = max[axis];
				if (Mathf.Abs(dv) < 1E-12f) { if (sv < lo || sv > hi) return false; continue; }
				float t1 = (lo - sv) / dv, t2 = (hi - sv) / dv;
				Vector2 n1 = Vector2.zero; n1[axis] = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; n1[axis] = 1f; }
				if (t1 > tmin) { tmin = t1; n = n1; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			t = tmin; normal = n;
			return true;
		}
	}
}
