// Stand-in for the Unity engine: ParticleSystem, keeping whether it plays and how many particles it was told to emit.
// A system plays until stopped (Unity's default is looping); Play and Stop reach child systems too, as in Unity.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused, m_EmissionEnabled = true;
		int m_ParticleCount, m_BurstCount;

		public struct EmissionModule
		{
			readonly ParticleSystem m_System;
			internal EmissionModule(ParticleSystem system) { m_System = system; }
			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public int burstCount { get { return m_System.m_BurstCount; } set { m_System.m_BurstCount = value; } }
		}

		public EmissionModule emission { get { return new EmissionModule(this); } }
		public float duration { get { return 5f; } }
		public int maxParticles { get; set; } = 1000;
		public float emissionRate { get; set; } = 10f;
		public float time { get; set; }
		public bool isPlaying { get { return m_Playing; } }
		public bool isStopped { get { return !m_Playing && !m_Paused; } }

		void ForEach(bool withChildren, Action<ParticleSystem> action)
		{
			if (!withChildren) { action(this); return; }
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true)) action(ps);
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren) { ForEach(withChildren, ps => { ps.m_Playing = true; ps.m_Paused = false; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { ForEach(withChildren, ps => { ps.m_Playing = ps.m_Paused = false; ps.time = 0f; }); }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { ForEach(withChildren, ps => ps.m_ParticleCount = 0); }
		public void Emit(int count) { m_ParticleCount = Math.Max(0, Math.Min(maxParticles, m_ParticleCount + count)); }

		/// <summary>Fast-forwards by t seconds and leaves the system paused, as Unity does.</summary>
		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart)
		{
			ForEach(withChildren, ps => { ps.time = (restart ? 0f : ps.time) + t; ps.m_Playing = false; ps.m_Paused = true; });
		}
	}
}
