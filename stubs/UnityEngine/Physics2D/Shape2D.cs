// Stand-in for the Unity engine: a 2D collider's shape in world space, with the contact, overlap and ray tests.
using System;

namespace UnityEngine
{
	enum ShapeKind { None, Circle, Box, Chain }

	/// <summary>A collider's world shape: a circle, an oriented box, or a chain of segments (closed for a polygon).</summary>
	sealed class Shape2D
	{
		public ShapeKind kind;
		public Vector2 center;
		public float radius;
		public Vector2 half, ax, ay;
		public Vector2[] points = Array.Empty<Vector2>();
		public Vector2 min, max;

		public void SetCircle(Vector2 c, float r)
		{
			kind = ShapeKind.Circle; center = c; radius = r;
			min = new Vector2(c.x - r, c.y - r); max = new Vector2(c.x + r, c.y + r);
		}

		public void SetBox(Vector2 c, Vector2 halfSize, Vector2 xAxis)
		{
			kind = ShapeKind.Box; center = c; half = halfSize; ax = xAxis; ay = new Vector2(-xAxis.y, xAxis.x);
			float ex = Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y, ey = Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y;
			min = new Vector2(c.x - ex, c.y - ey); max = new Vector2(c.x + ex, c.y + ey);
		}

		public void SetChain(Vector2[] worldPoints)
		{
			kind = worldPoints.Length > 0 ? ShapeKind.Chain : ShapeKind.None; points = worldPoints; radius = 0f;
			min = max = worldPoints.Length > 0 ? worldPoints[0] : Vector2.zero;
			foreach (Vector2 p in worldPoints)
			{
				min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
				max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
			}
		}

		public bool BoundsOverlap(Shape2D o, float margin)
		{
			return min.x - margin <= o.max.x && o.min.x - margin <= max.x && min.y - margin <= o.max.y && o.min.y - margin <= max.y;
		}

		internal static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		internal static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }
		Vector2 ToLocal(Vector2 p) { Vector2 d = p - center; return new Vector2(Dot(d, ax), Dot(d, ay)); }
		Vector2 ToWorld(Vector2 l) { return center + ax * l.x + ay * l.y; }

		static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 ab = b - a;
			float len2 = Dot(ab, ab);
			float t = len2 > 0f ? Math.Max(0f, Math.Min(1f, Dot(p - a, ab) / len2)) : 0f;
			return a + ab * t;
		}

		/// <summary>
		/// The contact of two shapes: the normal points from a to b, depth is the overlap (negative: the gap).
		/// Supports a circle against anything and a box against a box (as axis-aligned boxes); other pairs never touch.
		/// </summary>
		public static bool Contact(Shape2D a, Shape2D b, out Vector2 normal, out float depth, out Vector2 point)
		{
			normal = Vector2.zero; depth = float.NegativeInfinity; point = Vector2.zero;
			if (a.kind == ShapeKind.Circle) return CircleContact(a.center, a.radius, b, out normal, out depth, out point);
			if (b.kind == ShapeKind.Circle)
			{
				bool ok = CircleContact(b.center, b.radius, a, out normal, out depth, out point);
				normal = -normal;
				return ok;
			}
			if (a.kind == ShapeKind.Box && b.kind == ShapeKind.Box)
			{
				float ox = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x), oy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
				Vector2 d = b.center - a.center;
				if (ox < oy) { depth = ox; normal = new Vector2(d.x < 0f ? -1f : 1f, 0f); }
				else { depth = oy; normal = new Vector2(0f, d.y < 0f ? -1f : 1f); }
				point = new Vector2((Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x)) * 0.5f, (Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y)) * 0.5f);
				return true;
			}
			return false;
		}

		/// <summary>A circle (c, r) against a shape: the normal points from the circle to the shape.</summary>
		static bool CircleContact(Vector2 c, float r, Shape2D s, out Vector2 normal, out float depth, out Vector2 point)
		{
			normal = Vector2.zero; depth = float.NegativeInfinity; point = Vector2.zero;
			switch (s.kind)
			{
				case ShapeKind.Circle:
				{
					Vector2 d = s.center - c;
					float dist = d.magnitude;
					normal = dist > 1e-6f ? d / dist : new Vector2(0f, 1f);
					depth = r + s.radius - dist;
					point = c + normal * (r - depth * 0.5f);
					return true;
				}
				case ShapeKind.Box:
				{
					Vector2 l = s.ToLocal(c);
					var clamped = new Vector2(Math.Max(-s.half.x, Math.Min(s.half.x, l.x)), Math.Max(-s.half.y, Math.Min(s.half.y, l.y)));
					if (clamped.x != l.x || clamped.y != l.y)
					{
						Vector2 d = l - clamped;
						float dist = d.magnitude;
						Vector2 ln = d / dist;
						normal = -(s.ax * ln.x + s.ay * ln.y);
						depth = r - dist;
						point = s.ToWorld(clamped);
						return true;
					}
					// The centre is inside: out through the nearest face.
					float dx = s.half.x - Math.Abs(l.x), dy = s.half.y - Math.Abs(l.y);
					Vector2 face;
					if (dx < dy) { face = s.ax * (l.x < 0f ? -1f : 1f); depth = r + dx; point = s.ToWorld(new Vector2(l.x < 0f ? -s.half.x : s.half.x, l.y)); }
					else { face = s.ay * (l.y < 0f ? -1f : 1f); depth = r + dy; point = s.ToWorld(new Vector2(l.x, l.y < 0f ? -s.half.y : s.half.y)); }
					normal = -face;
					return true;
				}
				case ShapeKind.Chain:
				{
					Vector2[] p = s.points;
					if (p.Length == 1) return CircleContact(c, r, Point(p[0]), out normal, out depth, out point);
					float best = float.PositiveInfinity;
					for (int i = 0; i + 1 < p.Length; i++)
					{
						Vector2 q = ClosestOnSegment(c, p[i], p[i + 1]);
						Vector2 d = q - c;
						float dist = d.magnitude;
						if (dist >= best) continue;
						best = dist; point = q;
						if (dist > 1e-6f) normal = d / dist;
						else { Vector2 e = (p[i + 1] - p[i]).normalized; normal = new Vector2(e.y, -e.x); }
					}
					depth = r + s.radius - best;
					return true;
				}
			}
			return false;
		}

		static Shape2D Point(Vector2 p) { var s = new Shape2D(); s.SetCircle(p, 0f); return s; }

		public bool OverlapPoint(Vector2 p)
		{
			switch (kind)
			{
				case ShapeKind.Circle: return (p - center).magnitude <= radius;
				case ShapeKind.Box: { Vector2 l = ToLocal(p); return Math.Abs(l.x) <= half.x && Math.Abs(l.y) <= half.y; }
				case ShapeKind.Chain: return CircleContact(p, 0f, this, out _, out float depth, out _) && depth >= 0f;
			}
			return false;
		}

		/// <summary>The first point where a ray (unit direction) enters the shape within maxDistance; a ray that starts inside hits at 0.</summary>
		public bool Raycast(Vector2 o, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0f; normal = -dir;
			switch (kind)
			{
				case ShapeKind.Circle:
				{
					Vector2 m = o - center;
					float b = Dot(m, dir), c = Dot(m, m) - radius * radius;
					if (c <= 0f) return true;
					float disc = b * b - c;
					if (b > 0f || disc < 0f) return false;
					distance = -b - (float)Math.Sqrt(disc);
					if (distance > maxDistance) return false;
					normal = (o + dir * distance - center).normalized;
					return true;
				}
				case ShapeKind.Box:
				{
					Vector2 lo = ToLocal(o), ld = new Vector2(Dot(dir, ax), Dot(dir, ay));
					if (Math.Abs(lo.x) <= half.x && Math.Abs(lo.y) <= half.y) return true;
					float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
					Vector2 n = Vector2.zero;
					for (int axis = 0; axis < 2; axis++)
					{
						float p = axis == 0 ? lo.x : lo.y, d = axis == 0 ? ld.x : ld.y, h = axis == 0 ? half.x : half.y;
						if (Math.Abs(d) < 1e-9f) { if (Math.Abs(p) > h) return false; continue; }
						float t1 = (-h - p) / d, t2 = (h - p) / d;
						if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
						if (t1 > tmin) { tmin = t1; n = (axis == 0 ? ax : ay) * (d > 0f ? -1f : 1f); }
						tmax = Math.Min(tmax, t2);
					}
					if (tmin > tmax || tmin < 0f || tmin > maxDistance) return false;
					distance = tmin; normal = n;
					return true;
				}
				case ShapeKind.Chain:
				{
					bool hit = false;
					distance = float.PositiveInfinity;
					for (int i = 0; i + 1 < points.Length; i++)
					{
						Vector2 a = points[i], e = points[i + 1] - a;
						float den = Cross(dir, e);
						if (Math.Abs(den) < 1e-9f) continue;
						float t = Cross(a - o, e) / den, u = Cross(a - o, dir) / den;
						if (t < 0f || t > maxDistance || u < 0f || u > 1f || t >= distance) continue;
						hit = true; distance = t;
						normal = new Vector2(-e.y, e.x).normalized;
						if (Dot(normal, dir) > 0f) normal = -normal;
					}
					return hit;
				}
			}
			return false;
		}
	}
}
