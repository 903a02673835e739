// Stand-in for the Unity engine: 2D colliders (circle, box, edge) and their physics material.
using System;

namespace UnityEngine
{
	/// <summary>
	/// The base of the 2D colliders. A bare one (as a placeholder object's GetComponent adds) has no shape: it never touches anything.
	/// Its world shape follows the transform: the offset is a local point, sizes scale by the transform's lossy scale.
	/// </summary>
	public class Collider2D : Behaviour
	{
		bool m_IsTrigger;
		Vector2 m_Offset;
		PhysicsMaterial2D m_SharedMaterial;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
		public PhysicsMaterial2D sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; } }
		public Rigidbody2D attachedRigidbody { get { return m_GameObject == null ? null : transform.GetComponentInParent<Rigidbody2D>(); } }

		/// <summary>The world axis-aligned box around the shape (z at the transform's depth, no thickness).</summary>
		public Bounds bounds
		{
			get
			{
				Shape2D s = WorldShape();
				float z = transform.position.z;
				if (s.kind == ShapeKind.None) return new Bounds(new Vector3(s.center.x, s.center.y, z), Vector3.zero);
				return new Bounds(new Vector3((s.min.x + s.max.x) * 0.5f, (s.min.y + s.max.y) * 0.5f, z), new Vector3(s.max.x - s.min.x, s.max.y - s.min.y, 0f));
			}
		}

		public bool OverlapPoint(Vector2 point) { return WorldShape().OverlapPoint(point); }
		/// <summary>Whether the two colliders touched in the last physics step.</summary>
		public bool IsTouching(Collider2D collider) { return Physics2D.IsTouching(this, collider); }

		internal Shape2D WorldShape() { var s = new Shape2D(); Fill(s); return s; }
		internal virtual void Fill(Shape2D s) { s.kind = ShapeKind.None; s.center = transform.TransformPoint(m_Offset); s.min = s.max = s.center; }

		internal Vector2 WorldCenter() { return transform.TransformPoint(m_Offset); }
		internal float WorldScale() { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
	}

	public class CircleCollider2D : Collider2D
	{
		float m_Radius = 0.5f;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override void Fill(Shape2D s) { s.SetCircle(WorldCenter(), m_Radius * WorldScale()); }
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2 m_Size = new Vector2(1f, 1f);
		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override void Fill(Shape2D s)
		{
			Vector3 scale = transform.lossyScale;
			Vector2 right = transform.right;
			s.SetBox(WorldCenter(), new Vector2(Math.Abs(m_Size.x * scale.x), Math.Abs(m_Size.y * scale.y)) * 0.5f, right.magnitude > 1e-6f ? right.normalized : new Vector2(1f, 0f));
		}
	}

	/// <summary>A chain of segments through local points; both sides collide.</summary>
	public class EdgeCollider2D : Collider2D
	{
		Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
		/// <summary>The points in the object's local space (a copy, as in Unity).</summary>
		public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = value == null || value.Length < 2 ? m_Points : (Vector2[])value.Clone(); } }

		internal override void Fill(Shape2D s)
		{
			var world = new Vector2[m_Points.Length];
			for (int i = 0; i < world.Length; i++) world[i] = transform.TransformPoint(m_Points[i] + offset);
			s.SetChain(world);
		}
	}

	/// <summary>Bounciness and friction of a surface. Only bounciness changes the simulation (no friction, no torque).</summary>
	public class PhysicsMaterial2D : Object
	{
		public PhysicsMaterial2D() { }
		public PhysicsMaterial2D(string name) { this.name = name; }

		public float bounciness { get; set; }
		public float friction { get; set; } = 0.4f;
	}
}
