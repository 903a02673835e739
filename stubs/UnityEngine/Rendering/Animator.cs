// Stand-in for the Unity engine: the Animator, keeping its parameters and the state it was told to play.
// With no state machine, triggers stay set until reset and states change only through Play.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();
		string m_State = "";

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) { m_Parameters[name] = value ? 1f : 0f; }
		public bool GetBool(string name) { return m_Parameters.TryGetValue(name, out float v) && v != 0f; }
		public void SetTrigger(string name) { m_Parameters[name] = 1f; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public float GetFloat(string name) { return m_Parameters.TryGetValue(name, out float v) ? v : 0f; }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_State = stateName ?? "";
		}
	}
}
