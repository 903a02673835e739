// The stand-in for the game server: HTTP on this machine only (localhost), one player's state in memory seeded
// from gameserver-seed.json beside it, answering the client's JSON posts (`<address>/<endpoint>`, {"action": ...})
// in the shape ServerConnection's handlers read: {"error": {"code", "message"}} or the answer's fields
// (token, expire, user, sync...). It keeps what it received, for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public class GameServer : IDisposable
{
	public const int DefaultPort = 7350;

	/// <summary>A request as received: its endpoint, action and JSON body.</summary>
	public class Request
	{
		public string endpoint;
		public string action;
		public JsonObject body;
	}

	readonly object gate = new object();
	readonly JsonObject user;
	readonly JsonObject tables;
	readonly List<Request> received = new List<Request>();
	HttpListener listener;
	string token;

	public int Port { get; private set; }
	public string Address { get { return "http://localhost:" + Port; } }

	public GameServer(string seedPath = null)
	{
		seedPath = seedPath ?? Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json");
		JsonObject seed = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
		user = seed["user"].AsObject();
		tables = seed["tables"].AsObject();
	}

	/// <summary>What the server has received so far.</summary>
	public List<Request> Received
	{
		get { lock (gate) return new List<Request>(received); }
	}

	/// <summary>Starts listening on localhost at this port (0: a free one).</summary>
	public void Start(int port = 0)
	{
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		listener = new HttpListener();
		listener.Prefixes.Add(Address + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public void Dispose()
	{
		if (listener != null && listener.IsListening) listener.Close();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			JsonObject answer;
			try
			{
				string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				JsonObject body = string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text).AsObject();
				string endpoint = context.Request.Url.AbsolutePath.Trim('/');
				lock (gate)
				{
					received.Add(new Request { endpoint = endpoint, action = (string)body["action"], body = body });
					answer = Answer(endpoint, body);
				}
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException)
			{
				answer = Error(1003, "bad request");
			}
			byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	JsonObject Answer(string endpoint, JsonObject body)
	{
		string action = (string)body["action"];
		if (endpoint == "auth" && action == "register") return Register((string)body["name"]);
		if (endpoint == "auth" && action == "login") return Login(body["userID"]?.GetValue<int>() ?? 0, (string)body["secret"]);
		if (endpoint == "sync") return Sync(body);
		return Error(1003, "unknown request " + endpoint + " " + action);
	}

	static JsonObject Error(int code, string message)
	{
		return new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message } };
	}

	/// <summary>The one player takes this name: 1 to 20 bytes of UTF-8, letters, digits and spaces.</summary>
	JsonObject Register(string name)
	{
		name = name?.Trim() ?? "";
		if (name.Length == 0 || Encoding.UTF8.GetByteCount(name) > 20 || !name.All(c => char.IsLetterOrDigit(c) || c == ' '))
			return Error(3006, "wrong name");
		user["name"] = name;
		return new JsonObject { ["user"] = user.DeepClone() };
	}

	JsonObject Login(int userID, string secret)
	{
		if (userID != (int)user["userID"] || secret != (string)user["secret"])
			return Error(3001, "no such user");
		return LoggedIn();
	}

	JsonObject LoggedIn()
	{
		token = Guid.NewGuid().ToString("N");
		return new JsonObject
		{
			["token"] = token,
			["expire"] = DateTime.UtcNow.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"),
			["user"] = user.DeepClone(),
		};
	}

	/// <summary>The asked tables of the player's state, each sent whole ("replace").</summary>
	JsonObject Sync(JsonObject body)
	{
		if (token == null || (string)body["token"] != token) return Error(1001, "token expired");
		var sync = new JsonObject();
		foreach (JsonNode item in body["items"]?.AsArray() ?? new JsonArray())
		{
			string name = (string)item;
			if (name == null || !tables.ContainsKey(name)) continue;
			JsonObject table = tables[name].AsObject();
			sync[name] = new JsonObject
			{
				["tableName"] = name,
				["key"] = table["key"]?.DeepClone(),
				["action"] = "replace",
				["store"] = "db",
				["data"] = table["data"].DeepClone(),
			};
		}
		return new JsonObject { ["sync"] = sync };
	}
}
