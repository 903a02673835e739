// Stand-in for the Unity engine: plain 2D physics: the fixed step's simulation, collision and trigger messages, and the queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Each fixed step: bodies get gravity, forces and drag, then move by their velocity in sub-steps short enough
	/// (half a collider's radius) that a fast ball can't pass through a wall. After each sub-step every collider of a
	/// moving body is tested against the others: a collider that overlaps a solid one is pushed out along the contact
	/// normal, and the two velocities are reflected by impulse (masses count; kinematic and static ones don't move), with
	/// the bounciness of the colliders' materials (the larger of the two; a collider without one takes the other's; with
	/// none at all the bounce is elastic, 1, as the game's balls bounce). Approach speeds under 1 don't bounce.
	/// No friction, no torque, no joints. After the step, pairs that touched get OnCollisionEnter2D / Stay2D (both sides,
	/// each with its own Collision2D) and pairs that stopped touching, or whose collider went away, OnCollisionExit2D;
	/// a pair with a trigger doesn't bounce and gets OnTriggerEnter2D / Stay2D / Exit2D(Collider2D other) instead.
	/// A solid pair needs a dynamic body on one side, a trigger pair any non-static body.
	/// </summary>
	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		/// <summary>No gravity: the battlefield is seen from above (Unity's default would be (0, -9.81)).</summary>
		public static Vector2 gravity { get; set; } = Vector2.zero;

		internal const float ContactOffset = 0.01f, VelocityThreshold = 1f, DefaultBounciness = 1f;
		const int MaxSubsteps = 32;

		static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
		static readonly HashSet<Pair> s_Ignored = new HashSet<Pair>();
		static readonly int[] s_LayerIgnore = new int[32];
		static Dictionary<Pair, Touch> s_Touching = new Dictionary<Pair, Touch>();

		struct Pair : IEquatable<Pair>
		{
			readonly Collider2D m_A, m_B;
			public Pair(Collider2D x, Collider2D y) { if (x.m_InstanceId <= y.m_InstanceId) { m_A = x; m_B = y; } else { m_A = y; m_B = x; } }
			public bool Equals(Pair o) { return ReferenceEquals(m_A, o.m_A) && ReferenceEquals(m_B, o.m_B); }
			public override bool Equals(object o) { return o is Pair p && Equals(p); }
			public override int GetHashCode() { return m_A.m_InstanceId * 7919 ^ m_B.m_InstanceId; }
			public bool Dead { get { return m_A.m_Destroyed || m_B.m_Destroyed || m_A.m_GameObject == null || m_A.m_GameObject.m_Destroyed || m_B.m_GameObject == null || m_B.m_GameObject.m_Destroyed; } }
		}

		/// <summary>A live collider in this step, with its body and world shape.</summary>
		sealed class Entry
		{
			public Collider2D m_Col;
			public Rigidbody2D m_Body;
			public int m_MoverIndex = -1;
			public readonly Shape2D m_Shape = new Shape2D();
			public bool Moves { get { return m_Body != null && m_Body.bodyType != RigidbodyType2D.Static; } }
			public bool Dynamic { get { return m_Body != null && m_Body.bodyType == RigidbodyType2D.Dynamic; } }
			public Vector2 Velocity { get { return Moves ? m_Body.velocity : Vector2.zero; } }
		}

		/// <summary>Two colliders that touched: the normal points from a to b; velocities are from before the bounce.</summary>
		sealed class Touch
		{
			public Collider2D m_A, m_B;
			public bool m_Trigger;
			public Vector2 m_Point, m_Normal, m_VelocityA, m_VelocityB;
			public float m_Separation;
		}

		internal static void Add(Collider2D c) { if (!s_Colliders.Exists(x => ReferenceEquals(x, c))) s_Colliders.Add(c); }
		internal static void Remove(Collider2D c) { s_Colliders.RemoveAll(x => ReferenceEquals(x, c)); }
		static bool Live(Collider2D c) { return c.m_EnableCalled && !c.m_Destroyed && c.m_GameObject != null && !c.m_GameObject.m_Destroyed; }

		// ---- the simulation ----
		internal static void Simulate(float dt)
		{
			if (dt <= 0f) return;
			s_Colliders.RemoveAll(c => !Live(c));
			Rigidbody2D.s_All.RemoveAll(b => b.m_Destroyed || b.m_GameObject == null || b.m_GameObject.m_Destroyed);
			if (s_Ignored.Count > 0) s_Ignored.RemoveWhere(p => p.Dead);
			var entries = new List<Entry>();
			foreach (Collider2D c in s_Colliders)
			{
				Rigidbody2D rb = c.attachedRigidbody;
				if (rb != null && !rb.simulated) continue;
				var e = new Entry { m_Col = c, m_Body = rb };
				c.Fill(e.m_Shape);
				entries.Add(e);
			}
			var movers = entries.Where(e => e.Moves).ToList();
			for (int i = 0; i < movers.Count; i++) movers[i].m_MoverIndex = i;
			var bodies = Rigidbody2D.s_All.Where(b => b.Live && b.bodyType != RigidbodyType2D.Static).ToList();
			foreach (Rigidbody2D b in bodies)
			{
				b.IntegrateVelocity(gravity, dt);
			}
			int steps = Substeps(movers, dt);
			float h = dt / steps;
			var order = new List<Touch>();
			var touched = new HashSet<Pair>();
			for (int s = 0; s < steps; s++)
			{
				foreach (Rigidbody2D b in bodies) b.Translate(b.velocity * h);
				foreach (Entry e in movers) e.m_Col.Fill(e.m_Shape);
				Collide(entries, movers, order, touched);
			}
			foreach (Rigidbody2D b in bodies) b.EndStep(dt);
			Deliver(order);
		}

		/// <summary>Enough sub-steps that no moving collider goes further than half its radius (or half its box's short side) in one.</summary>
		static int Substeps(List<Entry> movers, float dt)
		{
			double n = 1;
			foreach (Entry e in movers)
			{
				Shape2D s = e.m_Shape;
				float size = s.kind == ShapeKind.Circle ? s.radius : s.kind == ShapeKind.Box ? Math.Min(s.half.x, s.half.y) : 0f;
				if (size > 1e-4f) n = Math.Max(n, e.m_Body.velocity.magnitude * dt / (size * 0.5f));
			}
			return (int)Math.Min(MaxSubsteps, Math.Ceiling(n));
		}

		static void Collide(List<Entry> entries, List<Entry> movers, List<Touch> order, HashSet<Pair> touched)
		{
			foreach (Entry m in movers)
				foreach (Entry o in entries)
				{
					if (ReferenceEquals(m, o) || o.m_MoverIndex >= 0 && o.m_MoverIndex < m.m_MoverIndex || ReferenceEquals(m.m_Body, o.m_Body)) continue;
					bool trigger = m.m_Col.isTrigger || o.m_Col.isTrigger;
					if (!trigger && !m.Dynamic && !o.Dynamic) continue;
					if (!m.m_Shape.BoundsOverlap(o.m_Shape, ContactOffset) || Ignored(m.m_Col, o.m_Col)) continue;
					if (!Shape2D.Contact(m.m_Shape, o.m_Shape, out Vector2 normal, out float depth, out Vector2 point) || depth < -ContactOffset) continue;
					if (touched.Add(new Pair(m.m_Col, o.m_Col)))
						order.Add(new Touch
						{
							m_A = m.m_Col, m_B = o.m_Col, m_Trigger = trigger, m_Point = point, m_Normal = normal, m_Separation = -depth,
							m_VelocityA = m.Velocity, m_VelocityB = o.Velocity
						});
					if (!trigger && depth > 0f) Resolve(m, o, normal, depth, movers);
				}
		}

		/// <summary>Pushes the two apart along the normal (from a to b) and reflects their approach by impulse.</summary>
		static void Resolve(Entry a, Entry b, Vector2 normal, float depth, List<Entry> movers)
		{
			float ia = a.Dynamic ? a.m_Body.InverseMass : 0f, ib = b.Dynamic ? b.m_Body.InverseMass : 0f;
			if (ia + ib <= 0f) return;
			Vector2 push = normal * (depth / (ia + ib));
			if (ia > 0f) { a.m_Body.Translate(push * -ia); Refit(a.m_Body, movers); }
			if (ib > 0f) { b.m_Body.Translate(push * ib); Refit(b.m_Body, movers); }
			Vector2 va = a.Velocity, vb = b.Velocity;
			float vn = Shape2D.Dot(vb - va, normal);
			if (vn >= 0f) return;
			float e = -vn < VelocityThreshold ? 0f : Bounciness(a.m_Col, b.m_Col);
			float j = -(1f + e) * vn / (ia + ib);
			if (ia > 0f) { a.m_Body.velocity = va - normal * (j * ia); a.m_Body.Constrain(); }
			if (ib > 0f) { b.m_Body.velocity = vb + normal * (j * ib); b.m_Body.Constrain(); }
		}

		static void Refit(Rigidbody2D body, List<Entry> movers)
		{
			foreach (Entry e in movers) if (ReferenceEquals(e.m_Body, body)) e.m_Col.Fill(e.m_Shape);
		}

		static float Bounciness(Collider2D a, Collider2D b)
		{
			PhysicsMaterial2D ma = Material(a), mb = Material(b);
			if (ma == null && mb == null) return DefaultBounciness;
			if (ma == null) return mb.bounciness;
			if (mb == null) return ma.bounciness;
			return Math.Max(ma.bounciness, mb.bounciness);
		}

		static PhysicsMaterial2D Material(Collider2D c)
		{
			if (c.sharedMaterial != null) return c.sharedMaterial;
			Rigidbody2D rb = c.attachedRigidbody;
			return rb != null && rb.sharedMaterial != null ? rb.sharedMaterial : null;
		}

		static bool Ignored(Collider2D a, Collider2D b)
		{
			if ((s_LayerIgnore[a.gameObject.layer & 31] & 1 << (b.gameObject.layer & 31)) != 0) return true;
			return s_Ignored.Count > 0 && s_Ignored.Contains(new Pair(a, b));
		}

		// ---- messages ----
		static void Deliver(List<Touch> order)
		{
			var next = new Dictionary<Pair, Touch>();
			foreach (Touch t in order)
			{
				if (!Live(t.m_A) || !Live(t.m_B)) continue;
				var key = new Pair(t.m_A, t.m_B);
				bool stay = s_Touching.TryGetValue(key, out Touch was);
				if (stay && was.m_Trigger != t.m_Trigger) { Send(was, "Exit"); stay = false; }
				next[key] = t;
				Send(t, stay ? "Stay" : "Enter");
			}
			Dictionary<Pair, Touch> previous = s_Touching;
			s_Touching = next;
			foreach (var p in previous)
				if (!next.ContainsKey(p.Key)) Send(p.Value, "Exit");
		}

		static void Send(Touch t, string phase)
		{
			if (t.m_Trigger)
			{
				Message(t.m_A, "OnTrigger" + phase + "2D", t.m_B);
				Message(t.m_B, "OnTrigger" + phase + "2D", t.m_A);
				return;
			}
			bool exit = phase == "Exit";
			Message(t.m_A, "OnCollision" + phase + "2D", Collision(t.m_B, t.m_A, t.m_VelocityB - t.m_VelocityA, -t.m_Normal, t, exit));
			Message(t.m_B, "OnCollision" + phase + "2D", Collision(t.m_A, t.m_B, t.m_VelocityA - t.m_VelocityB, t.m_Normal, t, exit));
		}

		static Collision2D Collision(Collider2D other, Collider2D self, Vector2 relative, Vector2 normal, Touch t, bool exit)
		{
			var c = new Collision2D { m_Collider = other, m_OtherCollider = self, m_RelativeVelocity = relative };
			if (!exit)
				c.m_Contacts = new[] { new ContactPoint2D
				{
					m_Point = t.m_Point, m_Normal = normal, m_RelativeVelocity = relative, m_Separation = t.m_Separation,
					m_Collider = other, m_OtherCollider = self
				} };
			return c;
		}

		/// <summary>Sends a message to the MonoBehaviours of the collider's object (and of its body's, if another), enabled or not, as Unity does.</summary>
		static void Message(Collider2D c, string method, object arg)
		{
			GameObject go = c.m_GameObject;
			if (go == null || go.m_Destroyed) return;
			Rigidbody2D rb = c.attachedRigidbody;
			foreach (GameObject target in rb != null && rb.gameObject != go ? new[] { go, rb.gameObject } : new[] { go })
				foreach (Component comp in target.m_Components.ToArray())
					if (comp is MonoBehaviour && !comp.m_Destroyed) Engine.Call(comp, method, arg);
		}

		internal static bool IsTouching(Collider2D a, Collider2D b)
		{
			return a != null && b != null && Live(a) && Live(b) && s_Touching.ContainsKey(new Pair(a, b));
		}

		// ---- settings ----
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
		{
			if (ReferenceEquals(collider1, null) || ReferenceEquals(collider2, null)) return;
			if (ignore) s_Ignored.Add(new Pair(collider1, collider2)); else s_Ignored.Remove(new Pair(collider1, collider2));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			layer1 &= 31; layer2 &= 31;
			if (ignore) { s_LayerIgnore[layer1] |= 1 << layer2; s_LayerIgnore[layer2] |= 1 << layer1; }
			else { s_LayerIgnore[layer1] &= ~(1 << layer2); s_LayerIgnore[layer2] &= ~(1 << layer1); }
		}

		// ---- queries (from the colliders' current shapes; triggers count; a ray that starts inside a collider hits it at 0) ----
		static IEnumerable<Collider2D> Queryable(int layerMask)
		{
			foreach (Collider2D c in s_Colliders.ToArray())
			{
				if (!Live(c) || (layerMask & 1 << (c.gameObject.layer & 31)) == 0) continue;
				Rigidbody2D rb = c.attachedRigidbody;
				if (rb == null || rb.simulated) yield return c;
			}
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
		/// <summary>Every collider the ray meets, nearest first.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			float len = direction.magnitude;
			if (len < 1e-6f || distance < 0f) return Array.Empty<RaycastHit2D>();
			Vector2 dir = direction / len;
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Queryable(layerMask))
				if (c.WorldShape().Raycast(origin, dir, distance, out float d, out Vector2 n))
					hits.Add(new RaycastHit2D
					{
						m_Collider = c, m_Point = origin + dir * d, m_Normal = n, m_Distance = d,
						m_Fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : d / distance
					});
			return hits.OrderBy(x => x.m_Distance).ToArray();
		}

		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return Queryable(layerMask).FirstOrDefault(c => c.WorldShape().OverlapPoint(point)); }

		public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return OverlapCircleAll(point, radius, layerMask).FirstOrDefault(); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			var circle = new Shape2D();
			circle.SetCircle(point, radius);
			return Queryable(layerMask).Where(c => Shape2D.Contact(circle, c.WorldShape(), out _, out float depth, out _) && depth >= 0f).ToArray();
		}
	}
}
