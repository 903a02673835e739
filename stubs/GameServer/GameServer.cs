// The stand-in for the game server: HTTP on this machine only (localhost), one player's state in memory seeded
// from gameserver-seed.json beside it, answering the client's JSON posts (`<address>/<endpoint>`, {"action": ...})
// in the shape ServerConnection's handlers read: {"error": {"code", "message"}} or the answer's fields
// (token, expire, user, sync...). It keeps what it received, for tests. Each area's actions are in a file of their
// own (GameServer.<Area>.cs), registered by name in the actions table.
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

public partial class GameServer : IDisposable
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
	/// <summary>The answer of each request this server knows, by "endpoint action".</summary>
	readonly Dictionary<string, Func<JsonObject, JsonObject>> actions = new Dictionary<string, Func<JsonObject, JsonObject>>();
	HttpListener listener;
	string token;
	int lastUserStageID;
	JsonObject playing;

	public int Port { get; private set; }
	public string Address { get { return "http://localhost:" + Port; } }

	public GameServer(string seedPath = null)
	{
		seedPath = seedPath ?? Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json");
		JsonObject seed = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
		user = seed["user"].AsObject();
		tables = seed["tables"].AsObject();
		foreach (JsonObject hero in Rows("card").Concat(Rows("bag")).Concat(Rows("friend").Select(f => f["card"].AsObject())))
			hero["skills"] = CardSkills(Int(hero["cardID"])); // each hero row (a friend's card too) holds its card's skills
		actions["auth register"] = body => Register((string)body["name"]);
		actions["auth login"] = body => Login(body["userID"]?.GetValue<int>() ?? 0, (string)body["secret"]);
		actions["stage new"] = NewStage;
		actions["stage result"] = StageResult;
		AddHeroActions();
		AddTeamActions();
		AddEquipActions();
		AddShopActions();
		AddRewardActions();
		AddSocialActions();
		AddAccountActions();
		AddDlcActions();
		AddStageActions();
		AddModeActions(); // last: it wraps the actions above
	}

	// each area's file registers its actions
	partial void AddHeroActions();
	partial void AddTeamActions();
	partial void AddEquipActions();
	partial void AddShopActions();
	partial void AddRewardActions();
	partial void AddSocialActions();
	partial void AddAccountActions();
	partial void AddDlcActions();
	partial void AddStageActions();
	partial void AddModeActions();

	/// <summary>What the server has received so far.</summary>
	public List<Request> Received
	{
		get { lock (gate) return new List<Request>(received); }
	}

	/// <summary>A free port on localhost.</summary>
	internal static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>Starts listening on localhost at this port (0: a free one).</summary>
	public void Start(int port = 0)
	{
		if (port == 0) port = FreePort();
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
			if (ServeDlc(context)) continue;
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
			answer["serverTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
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
		if (endpoint == "sync") return Sync(body);
		if (!actions.TryGetValue(endpoint + " " + action, out Func<JsonObject, JsonObject> answer))
			return Error(1003, "unknown request " + endpoint + " " + action);
		if (endpoint != "auth" && !Authorized(body)) return Error(1001, "token expired");
		return answer(body);
	}

	/// <summary>Whether the request carries the token of the last login.</summary>
	bool Authorized(JsonObject body) { return token != null && (string)body["token"] == token; }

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
		foreach (JsonNode row in tables["user"]?["data"]?.AsArray() ?? new JsonArray())
			if ((int)row["userID"] == (int)user["userID"]) row["name"] = name;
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
			["dlc"] = DlcPacks(),
		};
	}

	/// <summary>The asked tables of the player's state, each sent whole ("replace").</summary>
	JsonObject Sync(JsonObject body)
	{
		if (!Authorized(body)) return Error(1001, "token expired");
		var sync = new JsonObject();
		foreach (JsonNode item in body["items"]?.AsArray() ?? new JsonArray())
		{
			string name = (string)item;
			if (name != null && tables.ContainsKey(name)) sync[name] = Whole(name);
		}
		return new JsonObject { ["sync"] = sync };
	}

	/// <summary>A table as the sync sends it whole ("replace").</summary>
	JsonObject Whole(string name)
	{
		JsonObject table = tables[name].AsObject();
		return new JsonObject
		{
			["tableName"] = name,
			["key"] = table["key"]?.DeepClone(),
			["action"] = "replace",
			["store"] = "db",
			["data"] = name == "team" ? TeamRows() : table["data"].DeepClone(),
		};
	}

	/// <summary>The answer with these tables of the player's state sent whole in its sync block, as an action that changed them answers.</summary>
	JsonObject WithSync(JsonObject answer, params string[] names)
	{
		var sync = answer["sync"] as JsonObject ?? new JsonObject();
		foreach (string name in names) sync[name] = Whole(name);
		answer["sync"] = sync;
		return answer;
	}

	/// <summary>
	/// The answer with these rows of a table in its sync block under an action that changes only them: "insert"
	/// (new rows), "update" (changed rows) or "delete" (rows gone), sent in insertData, updateData or deleteData.
	/// </summary>
	JsonObject WithRows(JsonObject answer, string name, string action, IEnumerable<JsonNode> rows)
	{
		var sync = answer["sync"] as JsonObject ?? new JsonObject();
		var list = new JsonArray(rows.Select(r => r.DeepClone()).ToArray());
		sync[name] = new JsonObject { ["tableName"] = name, ["key"] = tables[name]["key"]?.DeepClone(), ["action"] = action, ["store"] = "db", [action + "Data"] = list };
		answer["sync"] = sync;
		return answer;
	}

	/// <summary>The rows of a table.</summary>
	JsonArray Table(string name) { return tables[name]["data"].AsArray(); }

	/// <summary>The player's row of the user table (money, diamonds, slots...).</summary>
	JsonObject Player { get { return Row("user", Int(user["userID"])); } }

	static int Int(JsonNode n, int otherwise = 0) { return n == null ? otherwise : n.GetValue<int>(); }

	/// <summary>The row of a table with this id (under the table's key).</summary>
	JsonObject Row(string table, int id)
	{
		string key = (string)tables[table]?["key"];
		return tables[table]?["data"]?.AsArray().Select(r => r.AsObject()).FirstOrDefault(r => Int(r[key]) == id);
	}

	/// <summary>
	/// A new play of a stage: the stage with its world, the team's heroes as the bag holds them (and the partner's hero),
	/// the stage's monsters wave by wave, its objectives, props and magic circles (areas), in the shape StageDataLoader.Parse
	/// reads. The play gets a new userStageID.
	/// </summary>
	JsonObject NewStage(JsonObject body)
	{
		int stageID = Int(body["stageID"]);
		JsonObject stage = Row("stage", stageID);
		JsonObject team = Row("team", Int(body["teamID"]));
		if (stage == null || team == null) return Error(1003, "no such stage or team");
		JsonObject chapter = Row("chapter", Int(stage["chapterID"]));
		JsonObject world = chapter == null ? null : Row("world", Int(chapter["worldID"]));

		var info = (JsonObject)stage.DeepClone();
		info["worldID"] = world == null ? 0 : Int(world["worldID"]);
		info["worldType"] = world == null ? 0 : Int(world["type"]);
		info["stageName"] = stage["name"]?.DeepClone();
		info["userStageID"] = ++lastUserStageID;

		var heroes = new JsonArray();
		JsonArray members = team["heroes"].AsArray();
		for (int i = 0; i < members.Count; i++)
		{
			JsonObject bag = Row("bag", Int(members[i]["bagID"]));
			if (bag == null) continue;
			var hero = (JsonObject)bag.DeepClone();
			hero["stageHeroID"] = i + 1;
			hero["heroNo"] = i;
			hero["isLeader"] = i == 0 ? 1 : 0;
			hero["teamID"] = Int(body["teamID"]);
			hero["x"] = 6 + 4 * (i % 4); // the team stands in a row near the bottom of the map (a fifth below the first)
			hero["y"] = 4 - 2 * (i / 4);
			var skills = new JsonArray();
			foreach (JsonNode skill in tables["skill"]["data"].AsArray())
				if (Int(skill["cardID"]) == Int(bag["cardID"])) skills.Add(skill.DeepClone());
			hero["skill"] = skills;
			heroes.Add(hero);
		}
		JsonObject partner = StageFriend(Int(body["partnerUserID"]), heroes.Count);
		if (Int(body["partnerUserID"]) != 0 && partner == null) return Error(3010, "no such partner");
		var monsters = new JsonArray();
		foreach (JsonNode m in tables["stageMonster"]["data"].AsArray())
			if (Int(m["stageID"]) == stageID) monsters.Add(m.DeepClone());
		var objectives = new JsonArray();
		foreach (JsonNode o in tables["stageObjective"]["data"].AsArray())
			if (Int(o["stageID"]) == stageID) objectives.Add(o.DeepClone());

		playing = info;
		var answer = new JsonObject { ["stage"] = info, ["stageHero"] = heroes, ["stageMonster"] = monsters, ["stageObjective"] = objectives };
		if (partner != null) answer["stageFriend"] = partner;
		foreach (string table in new[] { "stageProps", "stageArea" }) // the stage's props and magic circles
			answer[table] = new JsonArray((tables[table]?["data"].AsArray() ?? new JsonArray()).Where(r => Int(r["stageID"]) == stageID).Select(r => r.DeepClone()).ToArray());
		return answer;
	}

	/// <summary>
	/// The result of the play under way: won when every main objective is won (status 1). A win gives the stage's
	/// money and the coins the match collected, and the stage's experience, to the player (who levels up by the userLevel
	/// table, the AP refilled), the heroes and equipment that the monsters the match reports killed drop (their reward
	/// rows: cards, equipments), and keeps the stage's best rating (the objectives won, 1 to 3).
	/// </summary>
	JsonObject StageResult(JsonObject body)
	{
		if (playing == null || Int(body["userStageID"]) != Int(playing["userStageID"])) return Error(1003, "no such play");
		JsonArray objectives = body["objectives"]?.AsArray() ?? new JsonArray();
		bool win = objectives.Count > 0 && objectives.Where(o => (bool)o["isMain"]).All(o => Int(o["status"]) == 1);
		JsonObject player = Player;
		int fromExp = Int(player["exp"]), fromLevel = Int(player["level"], 1);
		int moneyGain = 0, rating = 0;
		if (win)
		{
			moneyGain = Int(playing["money"]) + Int(body["money"]);
			player["money"] = Int(player["money"]) + moneyGain;
			player["exp"] = fromExp + Int(playing["exp"]);
			LevelUp(player, fromLevel);
			JsonObject stage = Row("stage", Int(playing["stageID"]));
			rating = Math.Clamp(objectives.Count(o => Int(o["status"]) == 1), 1, 3);
			stage["rating"] = Math.Max(Int(stage["rating"]), rating);
		}
		var result = new JsonObject
		{
			["code"] = 0,
			["status"] = 1,
			["rating"] = rating,
			["moneyGain"] = moneyGain,
			["money"] = moneyGain,
			["exp"] = Int(player["exp"]) - fromExp,
			["cards"] = new JsonArray(),
			["equipments"] = new JsonArray(),
			["user"] = new JsonObject { ["userID"] = Int(user["userID"]), ["fromLevel"] = fromLevel, ["toLevel"] = Int(player["level"], 1), ["fromExp"] = fromExp, ["toExp"] = Int(player["exp"]) },
		};
		var changed = new HashSet<string> { "user", "stage" };
		var killed = win ? (body["monsters"]?.AsArray() ?? new JsonArray()).Where(m => Int(m["status"]) != 0).Select(m => Int(m["id"])).ToList() : new List<int>();
		foreach (JsonNode monster in Table("stageMonster").Where(m => Int(m["stageID"]) == Int(playing["stageID"]) && killed.Contains(Int(m["stageMonsterID"]))))
			foreach (JsonNode drop in monster["reward"]?.AsArray() ?? new JsonArray())
			{
				int type = Int(drop["rewardType"]);
				if (type == RewardHero || type == RewardEquipment) GiveInto(result, changed, type, Int(drop["value"]), RewardLevel(drop.AsObject())); // the coins dropped are in the match's money
			}
		playing = null;
		return WithSync(new JsonObject { ["result"] = result }, changed.ToArray());
	}

	/// <summary>The player's level by the userLevel table after an experience gain; a level up refills the AP.</summary>
	void LevelUp(JsonObject player, int fromLevel)
	{
		player["level"] = Table("userLevel").Where(l => Int(l["requireExp"]) <= Int(player["exp"])).Select(l => Int(l["level"])).DefaultIfEmpty(fromLevel).Max();
		if (Int(player["level"]) > fromLevel) player["stamina"] = Math.Max(Int(player["stamina"]), Int(player["maxStamina"]));
	}

	static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

	// the Stage.RewardType values of a hero and an equipment
	const int RewardHero = 3, RewardEquipment = 4;

	/// <summary>Gives the player a reward (Stage.RewardType); a hero or an equipment is a new row of its bag, returned.</summary>
	JsonObject GiveReward(int rewardType, int value, int level)
	{
		JsonObject player = Player;
		string column = null;
		switch (rewardType)
		{
			case RewardHero:
			{
				var hero = (JsonObject)(Row("card", value)?.DeepClone() ?? new JsonObject { ["cardID"] = value });
				hero["bagID"] = Table("bag").Select(r => Int(r["bagID"])).DefaultIfEmpty(0).Max() + 1;
				hero["level"] = level;
				hero["exp"] = 0;
				hero["hasTeam"] = false;
				hero["getDate"] = Now();
				Table("bag").Add(hero);
				return hero;
			}
			case RewardEquipment:
			{
				var equip = (JsonObject)(Row("equipment", value)?.DeepClone() ?? new JsonObject { ["equipmentID"] = value });
				equip["equipBagID"] = Table("equipBag").Select(r => Int(r["equipBagID"])).DefaultIfEmpty(0).Max() + 1;
				equip["level"] = level;
				equip["getDate"] = Now();
				Table("equipBag").Add(equip);
				return equip;
			}
			case 1: column = "money"; break;
			case 2: column = "exp"; break;
			case 5: column = "diamond"; break;
			case 6: // AP fills up to the player's maximum, never past it
				player["stamina"] = Math.Max(Int(player["stamina"]), Math.Min(Int(player["stamina"]) + value, Int(player["maxStamina"])));
				return null;
			case 7: column = "friendPoint"; break;
			case 8: column = "candy"; break;
			case 11: column = "explorerKey"; break;
			case 12: column = "mysteryBagTicket"; break;
			case 18: column = "heroSlot"; break;
			case 19: column = "equipSlot"; break;
			case 20: column = "friendSlot"; break;
		}
		if (column != null) player[column] = Int(player[column]) + value;
		return null;
	}
}
