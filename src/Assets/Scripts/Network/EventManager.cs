using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands events to the game objects listening to their type: the listener's method is called by name
/// with the event, as a message.
/// </summary>
public class EventManager
{
	public enum Priority
	{
		NORMAL
	}

	class Listener
	{
		public string type;
		public GameObject target;
		public string method;
	}

	private static EventManager mInstance = null;

	private List<Listener> mListeners = new List<Listener>();

	public static EventManager GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new EventManager();
		}
		return mInstance;
	}

	public void addEventListener(string type, GameObject target, string method, Priority priority = Priority.NORMAL)
	{
		if (mListeners.Exists(x => x.type == type && x.target == target && x.method == method))
		{
			return;
		}
		mListeners.Add(new Listener { type = type, target = target, method = method });
	}

	public void removeEventListener(string type, GameObject target)
	{
		mListeners.RemoveAll(x => x.type == type && x.target == target);
	}

	public static void RemoveAllEventListeners(GameObject target)
	{
		GetInstance().mListeners.RemoveAll(x => x.target == target);
	}

	public void dispatchEvent(CustomEvent e)
	{
		mListeners.RemoveAll(x => x.target == null);

		foreach (Listener listener in mListeners.FindAll(x => x.type == e.type))
		{
			if (listener.target != null)
			{
				listener.target.SendMessage(listener.method, e, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
