// Stand-in for the Unity engine: audio sources, clips and the listener. Nothing is heard: a source plays for its
// clip's length in simulated unscaled time (a looping one until stopped).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		float m_Volume = 1f;
		bool m_Playing, m_Paused;
		/// <summary>When the clip started (later than now while a delayed play waits), and when a pause began.</summary>
		float m_Start, m_PausedAt, m_OneShotEnd;

		static float Now { get { return Time.unscaledTime; } }

		public AudioClip clip { get; set; }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying
		{
			get
			{
				if (Now < m_OneShotEnd) return true;
				if (!m_Playing || m_Paused || clip == null) return false;
				return loop || Now - m_Start < clip.length;
			}
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay)
		{
			if (clip == null) return;
			m_Playing = true; m_Paused = false;
			m_Start = Now + (delay > 0f ? delay : 0f);
		}
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) m_OneShotEnd = System.Math.Max(m_OneShotEnd, Now + clip.length);
		}
		public void Stop() { m_Playing = m_Paused = false; m_OneShotEnd = 0f; }
		public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Now; } }
		public void UnPause() { if (m_Paused) { m_Paused = false; m_Start += Now - m_PausedAt; } }
	}
}
