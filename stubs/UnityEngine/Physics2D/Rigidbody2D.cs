// Stand-in for the Unity engine: a 2D rigid body, moved by Physics2D in the fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4,
		FreezePosition = FreezePositionX | FreezePositionY, FreezeAll = FreezePosition | FreezeRotation
	}

	/// <summary>
	/// A body whose position is its transform's. Each fixed step a dynamic body gets gravity and its forces, then linear drag
	/// (v *= 1 / (1 + drag * dt)), and moves by its velocity; a kinematic one only moves by its velocity; a static one stays.
	/// A body slower than 0.01 for half a second goes to sleep: its velocity becomes exactly zero.
	/// </summary>
	public sealed class Rigidbody2D : Component
	{
		internal static readonly List<Rigidbody2D> s_All = new List<Rigidbody2D>();
		internal const float SleepSpeed = 0.01f, SleepAngularSpeed = 2f, TimeToSleep = 0.5f;

		Vector2 m_Velocity;
		float m_AngularVelocity;
		RigidbodyType2D m_BodyType;
		internal Vector2 m_Force;
		internal bool m_Sleeping;
		internal float m_SleepTime;

		public Rigidbody2D() { s_All.Add(this); }

		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; if (value.x != 0f || value.y != 0f) WakeUp(); } }
		public float angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; if (value != 0f) WakeUp(); } }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool simulated { get; set; } = true;
		public RigidbodyConstraints2D constraints { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public RigidbodyType2D bodyType
		{
			get { return m_BodyType; }
			set { m_BodyType = value; if (value != RigidbodyType2D.Dynamic) m_Force = Vector2.zero; WakeUp(); }
		}
		public bool isKinematic { get { return m_BodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
		/// <summary>The rotation about z, in degrees.</summary>
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
		}

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (m_BodyType != RigidbodyType2D.Dynamic) return;
			if (mode == ForceMode2D.Impulse) velocity = m_Velocity + force / MassOr(1f);
			else { m_Force += force; WakeUp(); }
		}

		public void Sleep() { m_Sleeping = true; m_Velocity = Vector2.zero; m_AngularVelocity = 0f; }
		public void WakeUp() { m_Sleeping = false; m_SleepTime = 0f; }

		float MassOr(float fallback) { return mass > 0f ? mass : fallback; }
		internal float InverseMass { get { return m_BodyType == RigidbodyType2D.Dynamic && (constraints & RigidbodyConstraints2D.FreezePosition) != RigidbodyConstraints2D.FreezePosition && mass > 0f ? 1f / mass : 0f; } }
		internal bool Live { get { return !m_Destroyed && m_GameObject != null && simulated && m_GameObject.activeInHierarchy; } }

		/// <summary>Velocity from gravity, forces and drag, at the start of a fixed step.</summary>
		internal void IntegrateVelocity(Vector2 gravity, float dt)
		{
			if (m_BodyType != RigidbodyType2D.Dynamic) return;
			if (m_Force.x != 0f || m_Force.y != 0f || gravityScale != 0f && (gravity.x != 0f || gravity.y != 0f))
				m_Velocity += (gravity * gravityScale + m_Force / MassOr(1f)) * dt;
			m_Force = Vector2.zero;
			m_Velocity *= 1f / (1f + drag * dt);
			m_AngularVelocity *= 1f / (1f + angularDrag * dt);
			Constrain();
		}

		internal void Constrain()
		{
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) m_Velocity.x = 0f;
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) m_Velocity.y = 0f;
			if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) m_AngularVelocity = 0f;
		}

		internal void Translate(Vector2 delta)
		{
			if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) delta.x = 0f;
			if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) delta.y = 0f;
			if (delta.x == 0f && delta.y == 0f) return;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
		}


		/// <summary>Turns by the angular velocity, and counts towards sleep, at the end of a fixed step.</summary>
		internal void EndStep(float dt)
		{
			if (m_BodyType == RigidbodyType2D.Static) return;
			if (m_AngularVelocity != 0f && (constraints & RigidbodyConstraints2D.FreezeRotation) == 0) rotation += m_AngularVelocity * dt;
			if (m_BodyType != RigidbodyType2D.Dynamic || m_Sleeping) return;
			if (m_Velocity.magnitude < SleepSpeed && Math.Abs(m_AngularVelocity) < SleepAngularSpeed)
			{
				m_SleepTime += dt;
				if (m_SleepTime >= TimeToSleep) Sleep();
			}
			else m_SleepTime = 0f;
		}
	}
}
