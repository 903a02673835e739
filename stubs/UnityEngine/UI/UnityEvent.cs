// Stand-in for the Unity engine: UnityEvent and UnityAction, events whose runtime listeners are called on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>The listeners added at run time; not serialized, so an instantiated copy has none.</summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] List<Delegate> m_Calls;

		List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }
		internal void Add(Delegate call) { if (call != null) Calls.Add(call); }
		/// <summary>
		/// Removes only the first matching listener, while Unity removes every runtime listener
		/// with the same target and method.
		/// </summary>
		internal void Remove(Delegate call) { Calls.Remove(call); }
		/// <summary>A snapshot, so a listener may add or remove listeners while the event runs.</summary>
		internal Delegate[] Snapshot() { return m_Calls == null ? Array.Empty<Delegate>() : m_Calls.ToArray(); }
		public void RemoveAllListeners() { m_Calls?.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
	}
}
