using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The co-op (hunting) socket: requests go out by name with a JSON body, and the server's messages come back to
/// the callback set for their type. This build links no co-op server: connecting reports "disconnected" and
/// nothing is sent, so the co-op screens show their connection error.
/// </summary>
public class SocketController : MonoBehaviour
{
	static SocketController mInstance;

	readonly Dictionary<SocketResultType, Action<string>> callbacks = new Dictionary<SocketResultType, Action<string>>();

	public bool isConnected { get; private set; }

	public static bool haveInstance()
	{
		return mInstance != null;
	}

	public static SocketController instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new GameObject("SocketController").AddComponent<SocketController>();
				DontDestroyOnLoad(mInstance.gameObject);
			}
			return mInstance;
		}
	}

	public void setCallback(SocketResultType type, Action<string> callback)
	{
		callbacks[type] = callback;
	}

	public void connect(Action<string> onConnected)
	{
		isConnected = false;
		Debug.LogWarning("SocketController: no co-op server in this build");
		receive(SocketResultType.disconnected, "{}");
	}

	public void disconnect()
	{
		if (isConnected)
		{
			isConnected = false;
			receive(SocketResultType.disconnected, "{}");
		}
	}

	/// <summary>Sends a request; the answer comes to the callback of its result type.</summary>
	public void emit(string request, Dictionary<string, object> data = null)
	{
		if (!isConnected)
		{
			Debug.LogWarning("SocketController: not connected, " + request + " not sent");
		}
	}

	/// <summary>Sends a request and sets the callback its answer (of this type) comes to.</summary>
	public void emit(string request, SocketResultType answerType, Dictionary<string, object> data, Action<string> callback)
	{
		setCallback(answerType, callback);
		emit(request, data);
	}

	/// <summary>A connection error seen elsewhere (the error popup): reported to the error callback.</summary>
	public void onError()
	{
		isConnected = false;
		receive(SocketResultType.error, "{}");
	}

	void receive(SocketResultType type, string data)
	{
		Action<string> callback;
		if (callbacks.TryGetValue(type, out callback) && callback != null)
		{
			callback(data);
		}
	}
}
