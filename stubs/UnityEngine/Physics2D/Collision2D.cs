// Stand-in for the Unity engine: what 2D collision messages and ray queries report.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A collision as one side sees it: collider is the other side's, otherCollider the receiver's own.
	/// relativeVelocity is the other body's velocity minus the receiver's, before the bounce.
	/// </summary>
	public class Collision2D
	{
		internal Collider2D m_Collider, m_OtherCollider;
		internal Vector2 m_RelativeVelocity;
		internal ContactPoint2D[] m_Contacts = Array.Empty<ContactPoint2D>();

		public Collider2D collider { get { return m_Collider; } }
		public Collider2D otherCollider { get { return m_OtherCollider; } }
		public Rigidbody2D rigidbody { get { return m_Collider.attachedRigidbody; } }
		public Rigidbody2D otherRigidbody { get { return m_OtherCollider.attachedRigidbody; } }
		public GameObject gameObject { get { Rigidbody2D rb = rigidbody; return rb != null ? rb.gameObject : m_Collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
		public Vector2 relativeVelocity { get { return m_RelativeVelocity; } }
		/// <summary>The contact points: one while touching, none in OnCollisionExit2D.</summary>
		public ContactPoint2D[] contacts { get { return (ContactPoint2D[])m_Contacts.Clone(); } }
	}

	/// <summary>A contact point; the normal points from the other collider towards the receiver.</summary>
	public struct ContactPoint2D
	{
		internal Vector2 m_Point, m_Normal, m_RelativeVelocity;
		internal float m_Separation;
		internal Collider2D m_Collider, m_OtherCollider;

		public Vector2 point { get { return m_Point; } }
		public Vector2 normal { get { return m_Normal; } }
		public Vector2 relativeVelocity { get { return m_RelativeVelocity; } }
		public Collider2D collider { get { return m_Collider; } }
		public Collider2D otherCollider { get { return m_OtherCollider; } }
		public Rigidbody2D rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
		public Rigidbody2D otherRigidbody { get { return m_OtherCollider == null ? null : m_OtherCollider.attachedRigidbody; } }
	}

	/// <summary>A ray query's hit; true when something was hit.</summary>
	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;
		internal Vector2 m_Point, m_Normal;
		internal float m_Distance, m_Fraction;

		public Collider2D collider { get { return m_Collider; } }
		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public Vector2 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		public Rigidbody2D rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
		public Transform transform
		{
			get
			{
				if (m_Collider == null) return null;
				Rigidbody2D rb = m_Collider.attachedRigidbody;
				return rb != null ? rb.transform : m_Collider.transform;
			}
		}

		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}
}
