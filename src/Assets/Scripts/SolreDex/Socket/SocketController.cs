using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiniJSON;
using WebSocketSharp;

/// <summary>
/// The co-op (hunting) socket: a websocket to the co-op server at serverAddress. Each request goes out by name with
/// its JSON body ({"event": request, "data": body}); each message the server sends ({"event": type, "data": body})
/// comes back, on the game's thread, to the callback set for its SocketResultType, with the body as JSON text.
/// </summary>
public class SocketController : MonoBehaviour
{
	/// <summary>The co-op server's address (a setting: the player and the tests point it at the server on this machine).</summary>
	public static string serverAddress = "ws://localhost:7450";

	static SocketController mInstance;

	readonly Dictionary<SocketResultType, Action<string>> callbacks = new Dictionary<SocketResultType, Action<string>>();
	// what the sockets' thread received (from which socket), handed to the callbacks in Update
	readonly Queue<KeyValuePair<WebSocket, KeyValuePair<SocketResultType, string>>> received = new Queue<KeyValuePair<WebSocket, KeyValuePair<SocketResultType, string>>>();

	// what the next frame waits for, up to answerWait ms: the socket's opening and the answers asked for (their types)
	const int answerWait = 5000;
	bool mOpening;
	readonly HashSet<SocketResultType> awaited = new HashSet<SocketResultType>();

	WebSocket mSocket;
	WebSocket mOpened;
	Action<string> mOnConnected;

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

	/// <summary>Opens the socket; onConnected is called once it is open, the disconnected callback if it can't be.</summary>
	public void connect(Action<string> onConnected)
	{
		close();
		mOnConnected = onConnected;
		WebSocket socket = new WebSocket(serverAddress);
		mSocket = socket;
		lock (received) mOpening = true;
		socket.OnOpen += (sender, e) => { lock (received) { mOpened = socket; System.Threading.Monitor.PulseAll(received); } };
		socket.OnMessage += (sender, e) => onSocketMessage(socket, e.Data);
		socket.OnClose += (sender, e) => keep(socket, SocketResultType.disconnected, "{}");
		System.Threading.Tasks.Task.Run(() => socket.Connect());
	}

	public void disconnect()
	{
		if (mSocket != null)
		{
			close();
			isConnected = false;
			receive(SocketResultType.disconnected, "{}");
		}
	}

	void close()
	{
		if (mSocket != null)
		{
			WebSocket socket = mSocket;
			mSocket = null;
			System.Threading.Tasks.Task.Run(() => socket.Close());
		}
	}

	/// <summary>Sends a request; the answer comes to the callback of its result type.</summary>
	public void emit(string request, Dictionary<string, object> data = null)
	{
		if (!isConnected)
		{
			Debug.LogWarning("SocketController: not connected, " + request + " not sent");
			return;
		}
		Dictionary<string, object> message = new Dictionary<string, object>();
		message.Add("event", request);
		message.Add("data", data ?? new Dictionary<string, object>());
		Debug.Log("socket emit " + request);
		mSocket.Send(Json.Serialize(message));
	}

	/// <summary>Sends a request and sets the callback its answer (of this type) comes to.</summary>
	public void emit(string request, SocketResultType answerType, Dictionary<string, object> data, Action<string> callback)
	{
		setCallback(answerType, callback);
		emit(request, data);
		if (isConnected)
		{
			lock (received) awaited.Add(answerType);
		}
	}

	/// <summary>A connection error seen elsewhere (the error popup): reported to the error callback.</summary>
	public void onError()
	{
		isConnected = false;
		receive(SocketResultType.error, "{}");
	}

	// on the socket's thread: the message is kept for Update
	void onSocketMessage(WebSocket socket, string text)
	{
		Dictionary<string, object> message = Json.Deserialize(text) as Dictionary<string, object>;
		if (message == null || !message.ContainsKey("event"))
		{
			return;
		}
		SocketResultType type;
		if (!Enum.TryParse((string)message["event"], out type))
		{
			return;
		}
		keep(socket, type, message.ContainsKey("data") ? Json.Serialize(message["data"]) : "{}");
	}

	void keep(WebSocket socket, SocketResultType type, string data)
	{
		lock (received)
		{
			received.Enqueue(new KeyValuePair<WebSocket, KeyValuePair<SocketResultType, string>>(socket, new KeyValuePair<SocketResultType, string>(type, data)));
			System.Threading.Monitor.PulseAll(received);
		}
	}

	void Update()
	{
		WebSocket opened;
		lock (received)
		{
			// a device's frames take real time, so the opening or the answer under way comes within a few of them: the
			// frame waits for it (or for the socket's error or close)
			DateTime until = DateTime.Now.AddMilliseconds(answerWait);
			while ((mOpening && mOpened == null || awaited.Count > 0 && !received.Any(m => m.Key == mSocket && (awaited.Contains(m.Value.Key) || m.Value.Key == SocketResultType.error)))
				&& !received.Any(m => m.Key == mSocket && m.Value.Key == SocketResultType.disconnected) && DateTime.Now < until)
			{
				System.Threading.Monitor.Wait(received, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds));
			}
			mOpening = false;
			awaited.Clear();
			opened = mOpened;
			mOpened = null;
		}
		if (opened != null && opened == mSocket)
		{
			isConnected = true;
			if (mOnConnected != null)
			{
				mOnConnected("{}");
			}
		}
		while (true)
		{
			KeyValuePair<WebSocket, KeyValuePair<SocketResultType, string>> item;
			lock (received)
			{
				if (received.Count == 0)
				{
					break;
				}
				item = received.Dequeue();
			}
			if (item.Key != mSocket)
			{
				continue;
			}
			KeyValuePair<SocketResultType, string> message = item.Value;
			if (message.Key == SocketResultType.disconnected)
			{
				mSocket = null;
				isConnected = false;
			}
			receive(message.Key, message.Value);
		}
	}

	void OnDestroy()
	{
		close();
	}

	void receive(SocketResultType type, string data)
	{
		Debug.Log("socket on " + type + " " + (data.Length > 300 ? data.Substring(0, 300) + "..." : data));
		Action<string> callback;
		if (callbacks.TryGetValue(type, out callback) && callback != null)
		{
			callback(data);
		}
	}
}
