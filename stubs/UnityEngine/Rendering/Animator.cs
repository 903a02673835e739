// Stand-in for the Unity engine: the Animator, keeping its parameters and the state it was told to play.
// With no state machine, triggers stay set until reset and states change only through Play.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_Length, m_NormalizedTime;

		public bool IsName(string name) { return m_Name == name; }
		public float length { get { return m_Length; } }
		/// <summary>The state's time in lengths; a state of unknown length is taken to be over (1).</summary>
		public float normalizedTime { get { return m_NormalizedTime; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();
		string m_State = "";
		float m_StateStart;

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public void SetBool(string name, bool value) { m_Parameters[name] = value ? 1f : 0f; }
		public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out float v) && v != 0f; }
		public void SetTrigger(string name) { m_Parameters[name] = 1f; }
		public void ResetTrigger(string name) { m_Parameters[name] = 0f; }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; }
		public int GetInteger(string name) { return m_Parameters.TryGetValue(name, out float v) ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out float v) ? v : 0f; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName ?? "";
			m_StateStart = Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime) * StateLength();
		}

		/// <summary>The length of the controller's clip named as the current state, or 0 if unknown.</summary>
		float StateLength()
		{
			AnimationClip clip = runtimeAnimatorController?.animationClips?.FirstOrDefault(c => c != null && c.name == m_State);
			return clip != null ? clip.length : 0f;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length = StateLength();
			return new AnimatorStateInfo
			{
				m_Name = m_State, m_Length = length,
				m_NormalizedTime = length > 0f ? (Time.time - m_StateStart) * speed / length : 1f
			};
		}
	}
}
