// Stand-in for the Unity engine: the base of the game's scripts, with coroutines and Invoke.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length > 0 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
			{
				// a value passed in a type that converts to the parameter's (an obscured int for an int)
				MethodInfo convert = value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static)
					.FirstOrDefault(x => x.Name == "op_Implicit" && x.ReturnType == ps[0].ParameterType);
				if (convert != null) value = convert.Invoke(null, new[] { value });
			}
			var routine = (IEnumerator)m.Invoke(this, ps.Length == 0 ? null : new[] { value });
			Coroutine c = StartCoroutine(routine);
			if (c != null) c.m_MethodName = methodName;
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_MethodName == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		/// <summary>
		/// A repeat rate of zero or less fires only once here, while Unity rejects it with an
		/// error.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
