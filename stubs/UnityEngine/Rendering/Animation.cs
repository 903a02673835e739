// Stand-in for the Unity engine: the legacy Animation component, its states and clips. Nothing moves: a state
// plays for its clip's length in simulated time (Time.time), then stops; a looping one plays until stopped.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public sealed class AnimationClip : Object
	{
		readonly List<KeyValuePair<string, AnimationCurve>> m_Curves = new List<KeyValuePair<string, AnimationCurve>>();

		public AnimationClip() { }

		public bool legacy { get; set; }
		public WrapMode wrapMode { get; set; }
		/// <summary>The time of the last key of its curves.</summary>
		public float length
		{
			get { return m_Curves.Select(c => c.Value.keys).Where(k => k.Length > 0).Select(k => k[k.Length - 1].time).DefaultIfEmpty(0f).Max(); }
		}

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			string key = relativePath + "|" + type?.FullName + "|" + propertyName;
			m_Curves.RemoveAll(c => c.Key == key);
			if (curve != null) m_Curves.Add(new KeyValuePair<string, AnimationCurve>(key, curve));
		}
	}

	/// <summary>A clip's state in an Animation: whether it plays, and its time.</summary>
	[Serializable]
	public sealed class AnimationState
	{
		internal Animation m_Animation;
		internal AnimationClip m_Clip;
		internal string m_Name;
		bool m_Enabled;
		float m_Speed = 1f;
		/// <summary>The state's time was m_TimeAt at Time.time m_Since.</summary>
		float m_TimeAt, m_Since;
		WrapMode m_WrapMode;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			m_Animation = animation; m_Clip = clip; m_Name = name;
			m_WrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public string name { get { return m_Name; } set { m_Name = value; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public float time
		{
			get { return m_TimeAt + (m_Enabled ? (Time.time - m_Since) * m_Speed : 0f); }
			set { m_TimeAt = value; m_Since = Time.time; }
		}
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float speed { get { return m_Speed; } set { time = time; m_Speed = value; } }
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (value == m_Enabled) return; float t = time; m_Enabled = value; time = t; }
		}

		bool Loops { get { return m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong || m_WrapMode == WrapMode.ClampForever; } }
		/// <summary>Enabled and not yet past its end.</summary>
		internal bool Playing
		{
			get { return m_Enabled && (Loops || (m_Speed >= 0f ? time < length : time > 0f)); }
		}
		/// <summary>The simulated seconds it still plays for; infinite if it loops.</summary>
		internal float Remaining
		{
			get { return !Playing ? 0f : Loops || m_Speed == 0f ? float.PositiveInfinity : m_Speed > 0f ? (length - time) / m_Speed : time / -m_Speed; }
		}
		internal void Start(float fromTime) { m_Enabled = true; time = fromTime; }
		internal void Stop() { m_Enabled = false; time = 0f; }
	}

	public class Animation : Behaviour
	{
		AnimationClip m_Clip;
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool isPlaying { get { return m_States.Any(s => s.Playing); } }
		public AnimationState this[string name] { get { return State(name); } }

		/// <summary>
		/// The named state. On a placeholder object (which stands for a prefab the stand-in has not got), a clip
		/// asked for by name is taken to be there: a blank one is added.
		/// </summary>
		AnimationState State(string name)
		{
			AnimationState s = m_States.FirstOrDefault(x => x.m_Name == name);
			if (s == null && name != null && gameObject != null && gameObject.m_IsPlaceholder)
			{
				AddClip(new AnimationClip { name = name, legacy = true }, name);
				s = m_States[m_States.Count - 1];
			}
			return s;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) throw new NullReferenceException("Animation.AddClip: clip is null");
			m_States.RemoveAll(s => s.m_Name == newName);
			m_States.Add(new AnimationState(this, clip, newName));
		}
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.m_Name == clipName); }
		public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.m_Clip == clip); }
		public AnimationClip GetClip(string name) { return State(name)?.clip; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			if (m_Clip == null) return false;
			AnimationState s = m_States.FirstOrDefault(x => x.m_Clip == m_Clip);
			if (s == null) { AddClip(m_Clip, m_Clip.name); s = m_States[m_States.Count - 1]; }
			return Play(s.m_Name, mode);
		}
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>Stops the others; a state already playing goes on without rewinding, as in Unity.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = State(animation);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in m_States) if (other != s) other.Stop();
			if (!s.Playing) s.Start(0f);
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		/// <summary>Plays the state once the others end: its time starts negative, by what they have left.</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = State(animation);
			if (s == null) return null;
			float wait = queue == QueueMode.PlayNow ? 0f : m_States.Where(x => x != s && x.Playing).Select(x => x.Remaining).Where(r => !float.IsInfinity(r)).DefaultIfEmpty(0f).Max();
			if (wait <= 0f) { Play(animation, mode); return s; }
			s.Start(-wait * Math.Max(s.speed, 0f));
			return s;
		}

		public void Stop() { foreach (AnimationState s in m_States) s.Stop(); }
		public void Stop(string name) { m_States.FirstOrDefault(s => s.m_Name == name)?.Stop(); }
		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = m_States.FirstOrDefault(x => x.m_Name == name); if (s != null) s.time = 0f; }
	}
}
