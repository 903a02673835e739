// The stand-in for the co-op (hunting) server: a websocket listener on this machine only (ws://localhost:PORT/),
// beside the game server whose players, stages and rewards it uses. Each message is {"event": name, "data": {...}}
// both ways, in the shape SocketController sends and TempSocket / TempSceneController_Hunter read. It keeps the
// players online, the lobbies of the hunting stages (districts), the rooms (up to 4 seats, a leader, ready flags)
// and, once a room's battle starts, its turn order, seeds, action and message counters, the last move and save,
// and relays each player's battle messages to the room. It keeps what it received, for tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class CoopServer : IDisposable
{
	public const int Seats = 4;
	/// <summary>Seconds a player has for a turn (and the leader to choose to continue).</summary>
	public const int TurnSeconds = 60;

	/// <summary>A message as received: who sent it (0: before init), its event and body.</summary>
	public class Message
	{
		public int userID;
		public string name;
		public JsonObject body;
	}

	/// <summary>A player in a room's seat.</summary>
	class Member
	{
		public Session session;
		public JsonObject profile;
		public int teamID;
		public bool ready, moved, isKicked, left, midJoin;
		public int point, kill, die, damage, hurt;
		public int userID { get { return (int)profile["userID"]; } }
	}

	class Room
	{
		public string id;
		public int stageID, leader;
		public bool canJoin, midJoin, started, closed;
		public readonly Member[] seats = new Member[Seats];
		// the battle's state
		public JsonObject stage;
		public int userMove, actionID, oldActionID, messageID, move, maxMove, currentMap = 1, saveMapID, saveActionID;
		public string currentAction = "start", save;
		public JsonObject lastAction;
		public bool gameOver;
		public JsonArray seed;
		public DateTime timeOut;
		public readonly List<int> leavePlayer = new List<int>(), newPlayer = new List<int>();
		public readonly Dictionary<int, int> monsterHp = new Dictionary<int, int>();

		public IEnumerable<Member> members { get { return seats.Where(m => m != null && !m.left); } }
		public int IndexOf(Session s) { return Array.FindIndex(seats, m => m != null && !m.left && m.session == s); }
	}

	/// <summary>One websocket connection: a player once it has sent init.</summary>
	class Session
	{
		public WebSocket socket;
		public JsonObject profile;
		public int stageID;
		public Room room;
		public int userID { get { return profile == null ? 0 : (int)profile["userID"]; } }

		// sent in order: every message goes out under the server's lock
		public void Push(string name, JsonObject data)
		{
			if (socket.State != WebSocketState.Open) return;
			byte[] bytes = Encoding.UTF8.GetBytes(new JsonObject { ["event"] = name, ["data"] = data }.ToJsonString());
			try { socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult(); }
			catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException) { }
		}
	}

	readonly GameServer game;
	readonly object gate = new object();
	readonly List<Message> received = new List<Message>();
	readonly List<Session> connections = new List<Session>();
	readonly List<Session> online = new List<Session>();
	readonly List<Room> rooms = new List<Room>();
	readonly List<JsonObject> invites = new List<JsonObject>();
	readonly Dictionary<string, Func<Session, JsonObject, bool>> handlers;
	readonly Random random = new Random();
	HttpListener listener;
	int lastRoomID;

	public int Port { get; private set; }
	public string Address { get { return "ws://localhost:" + Port; } }

	public CoopServer(GameServer game)
	{
		this.game = game;
		handlers = new Dictionary<string, Func<Session, JsonObject, bool>>
		{
			["getDistrict"] = GetDistrict, ["getLobby"] = GetLobby, ["newRoom"] = NewRoom, ["joinRoom"] = JoinRoom,
			["changeTeam"] = ChangeTeam, ["invite"] = Invite, ["getInvite"] = GetInvite, ["quitRoom"] = QuitRoom,
			["kickPlayer"] = KickPlayer, ["ready"] = Ready, ["startBattle"] = StartBattle,
			["action"] = (s, b) => Relay(s, b, "actioned", false), ["move"] = Move, ["heroSkill"] = (s, b) => Relay(s, b, "heroSkill", true),
			["changeHero"] = (s, b) => Relay(s, b, "changeHero", true), ["useItem"] = (s, b) => Relay(s, b, "useItem", true),
			["monster"] = Monster, ["changeMap"] = ChangeMap, ["pass"] = Pass, ["mark"] = Mark, ["msg"] = Chat, ["emoji"] = Emoji,
			["checkSync"] = CheckSync, ["getSave"] = GetSave, ["continue"] = Continue, ["endBattle"] = EndBattle,
		};
	}

	/// <summary>What the server has received so far.</summary>
	public List<Message> Received { get { lock (gate) return new List<Message>(received); } }

	/// <summary>Starts listening on localhost at this port (0: a free one).</summary>
	public void Start(int port = 0)
	{
		if (port == 0) port = GameServer.FreePort();
		Port = port;
		listener = new HttpListener();
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>Closes each player's connection, then stops listening.</summary>
	public void Dispose()
	{
		if (listener == null || !listener.IsListening) return;
		List<Session> open;
		lock (gate) open = new List<Session>(connections);
		foreach (Session s in open)
		{
			try { s.socket.CloseOutputAsync(WebSocketCloseStatus.EndpointUnavailable, "server stopped", CancellationToken.None).Wait(1000); }
			catch (Exception e) when (e is AggregateException || e is WebSocketException || e is ObjectDisposedException) { }
		}
		listener.Close();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			if (!context.Request.IsWebSocketRequest)
			{
				context.Response.StatusCode = 400;
				context.Response.Close();
				continue;
			}
			_ = Task.Run(() => Connection(context));
		}
	}

	/// <summary>A player's connection: each text message is handled in turn until the socket closes.</summary>
	async Task Connection(HttpListenerContext context)
	{
		var s = new Session { socket = (await context.AcceptWebSocketAsync(null)).WebSocket };
		lock (gate) connections.Add(s);
		var buffer = new byte[1 << 16];
		var text = new List<byte>();
		try
		{
			while (s.socket.State == WebSocketState.Open)
			{
				WebSocketReceiveResult part = await s.socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
				if (part.MessageType == WebSocketMessageType.Close) break;
				text.AddRange(new ArraySegment<byte>(buffer, 0, part.Count));
				if (!part.EndOfMessage) continue;
				Receive(s, Encoding.UTF8.GetString(text.ToArray()));
				text.Clear();
			}
		}
		catch (Exception e) when (e is WebSocketException || e is HttpListenerException || e is ObjectDisposedException) { }
		Closed(s);
		lock (gate) connections.Remove(s);
		try { if (s.socket.State == WebSocketState.CloseReceived) await s.socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None); }
		catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException) { }
	}

	void Receive(Session s, string text)
	{
		lock (gate)
		{
			JsonObject message;
			try { message = JsonNode.Parse(text).AsObject(); }
			catch (Exception) { Fail(s, 1003, "bad message"); return; }
			string name = (string)message["event"];
			JsonObject body = message["data"] as JsonObject ?? new JsonObject();
			received.Add(new Message { userID = s.userID, name = name, body = body });
			if (name == "init") { try { Init(s, body); } catch (Exception e) { Console.Error.WriteLine("co-op server: init: " + e); } return; }
			if (s.profile == null) { Fail(s, 1001, "not logged in"); return; }
			if (!handlers.TryGetValue(name ?? "", out var handle)) { Fail(s, 1003, "unknown request " + name); return; }
			try { handle(s, body); }
			catch (Exception e) when (e is InvalidOperationException || e is NullReferenceException || e is FormatException)
			{
				Console.Error.WriteLine("co-op server: " + name + ": " + e);
				Fail(s, 1003, "bad request " + name);
			}
		}
	}

	static bool Fail(Session s, int code, string message)
	{
		s.Push("error", new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message } });
		return false;
	}

	static int Int(JsonNode n, int otherwise = 0) { return n == null ? otherwise : n.GetValue<int>(); }

	static string Now(DateTime time) { return time.ToString("yyyy-MM-dd HH:mm:ss"); }

	// ---------------------------------------------------------------- players and lobbies

	/// <summary>A player logs in with the game server's token: their teams, and whether they are still in a room.</summary>
	void Init(Session s, JsonObject body)
	{
		JsonObject profile = game.CoopPlayer(Int(body["userID"]), (string)body["token"]);
		if (profile == null) { Fail(s, 1001, "token expired"); return; }
		foreach (Session old in online.Where(o => o.userID == Int(profile["userID"])).ToList()) Closed(old);
		s.profile = profile;
		online.Add(s);
		s.Push("teamInfo", new JsonObject { ["teams"] = profile["teams"].DeepClone(), ["hasExistRoom"] = s.room != null });
	}

	void Closed(Session s)
	{
		lock (gate)
		{
			if (!online.Remove(s)) return;
			if (s.room != null) Leave(s, false);
		}
	}

	/// <summary>The hunting bosses (one a hunting stage) and how they stand.</summary>
	JsonArray Bosses(int stageID = 0)
	{
		var list = new JsonArray();
		foreach (JsonObject stage in game.CoopStages())
			if (stageID == 0 || Int(stage["stageID"]) == stageID)
				list.Add(new JsonObject
				{
					["stageID"] = stage["stageID"]?.DeepClone(), ["chapterID"] = stage["chapterID"]?.DeepClone(), ["name"] = stage["name"]?.DeepClone(),
					["stageMonsterID"] = stage["stageMonsterID"]?.DeepClone(), ["appearPeriod"] = stage["appearPeriod"]?.DeepClone(),
					["cdPeriod"] = stage["cdPeriod"]?.DeepClone(), ["timesLimit"] = stage["timesLimit"]?.DeepClone(),
					["dismissDate"] = Now(DateTime.Now.AddHours(Int(stage["appearPeriod"]))),
				});
		return list;
	}

	bool GetDistrict(Session s, JsonObject body)
	{
		s.Push("districtInfo", new JsonObject { ["huntingBoss"] = Bosses() });
		return true;
	}

	IEnumerable<Room> OpenRooms(int stageID) { return rooms.Where(r => r.stageID == stageID && !r.closed && !r.started); }

	/// <summary>The player enters a hunting stage's lobby: the rooms waiting there, their hunts left, their invites.</summary>
	bool GetLobby(Session s, JsonObject body)
	{
		int stageID = Int(body["stageID"]);
		JsonArray boss = Bosses(stageID);
		if (boss.Count == 0) return Fail(s, 8001, "no such hunt");
		s.stageID = stageID;
		invites.RemoveAll(i => !rooms.Any(r => r.id == (string)i["roomID"] && !r.closed));
		s.Push("lobbyInfo", new JsonObject
		{
			["districtInfo"] = new JsonObject
			{
				["remainTimes"] = game.CoopHuntsLeft(s.userID, stageID),
				["roomCount"] = OpenRooms(stageID).Count(),
				["inviteCount"] = invites.Count(i => Int(i["toUserID"]) == s.userID),
			},
			["huntingBoss"] = boss,
		});
		return true;
	}

	/// <summary>A room's waiting roster as the lobby reads it (Room / RoomUser).</summary>
	static JsonObject RoomInfo(Room r)
	{
		var users = new JsonArray();
		foreach (Member m in r.members)
			users.Add(new JsonObject
			{
				["userID"] = m.userID, ["baseID"] = m.profile["baseID"]?.DeepClone(), ["level"] = m.profile["level"]?.DeepClone(), ["teamID"] = m.teamID,
				["name"] = m.profile["name"]?.DeepClone(), ["stageHero"] = Team(m).DeepClone(), ["ready"] = m.ready, ["moved"] = m.moved,
				["isKicked"] = m.isKicked, ["likeCount"] = m.profile["likeCount"]?.DeepClone(),
			});
		return new JsonObject
		{
			["room"] = new JsonObject
			{
				["stageID"] = r.stageID, ["roomID"] = r.id, ["leader"] = r.leader, ["users"] = users,
				["started"] = r.started, ["canJoin"] = r.canJoin, ["midJoin"] = r.midJoin,
			},
		};
	}

	/// <summary>The heroes of the member's chosen team.</summary>
	static JsonArray Team(Member m)
	{
		foreach (JsonNode team in m.profile["teams"].AsArray())
			if (Int(team["teamId"]) == m.teamID) return team["heroes"].AsArray();
		return new JsonArray();
	}

	void PushRoom(Room r, Session except = null)
	{
		JsonObject info = RoomInfo(r);
		foreach (Member m in r.members) if (m.session != except) m.session.Push("roomInfo", (JsonObject)info.DeepClone());
	}

	void PushRoomCount(int stageID)
	{
		foreach (Session o in online.Where(o => o.stageID == stageID && o.room == null))
			o.Push("roomCount", new JsonObject { ["roomCount"] = OpenRooms(stageID).Count() });
	}

	bool HasTeam(Session s, int teamID) { return s.profile["teams"].AsArray().Any(t => Int(t["teamId"]) == teamID && t["heroes"].AsArray().Count > 0); }

	/// <summary>The player opens a room in the lobby they are in, and leads it.</summary>
	bool NewRoom(Session s, JsonObject body)
	{
		int teamID = Int(body["teamID"]);
		if (s.stageID == 0) return Fail(s, 8001, "not in a lobby");
		if (s.room != null) return Fail(s, 8006, "already in a room");
		if (!HasTeam(s, teamID)) return Fail(s, 8007, "no such team");
		var r = new Room { id = "R" + ++lastRoomID, stageID = s.stageID, leader = s.userID, canJoin = (bool?)body["canJoin"] ?? true, midJoin = (bool?)body["midJoin"] ?? false };
		r.seats[0] = new Member { session = s, profile = s.profile, teamID = teamID };
		rooms.Add(r);
		s.room = r;
		s.Push("roomInfo", RoomInfo(r));
		PushRoomCount(r.stageID);
		return true;
	}

	/// <summary>
	/// The player takes a free seat of a room: refused when the room is gone or closed, full, closed to others, or
	/// started without mid-battle joins. The others see the new roster; a battle under way takes the player in at
	/// its next turn.
	/// </summary>
	bool JoinRoom(Session s, JsonObject body)
	{
		Room r = rooms.FirstOrDefault(x => x.id == (string)body["roomID"]);
		int teamID = Int(body["teamID"]);
		if (s.room != null) return Fail(s, 8006, "already in a room");
		if (r == null || r.closed) return Fail(s, 8001, "the room is closed");
		if (!r.canJoin) return Fail(s, 8003, "the room takes no one");
		if (r.started && !r.midJoin) return Fail(s, 8003, "the battle has started");
		int seat = Array.FindIndex(r.seats, m => m == null || m.left);
		if (seat < 0) return Fail(s, 8002, "the room is full");
		if (!HasTeam(s, teamID)) return Fail(s, 8007, "no such team");
		r.seats[seat] = new Member { session = s, profile = s.profile, teamID = teamID, midJoin = r.started };
		s.room = r;
		s.stageID = r.stageID;
		invites.RemoveAll(i => Int(i["toUserID"]) == s.userID && (string)i["roomID"] == r.id);
		if (r.started)
		{
			r.newPlayer.Add(seat);
			s.Push("roomInfo", RoomInfo(r));
			s.Push("nextUserTurn", BattleRoom(r));
			foreach (Member m in r.members) if (m.session != s) m.session.Push("newPlayer", new JsonObject { ["playerIndex"] = seat });
			return true;
		}
		s.Push("roomInfo", RoomInfo(r));
		PushRoom(r, s);
		PushRoomCount(r.stageID);
		return true;
	}

	bool ChangeTeam(Session s, JsonObject body)
	{
		Room r = s.room;
		int teamID = Int(body["teamID"]);
		if (r == null || r.started) return Fail(s, 8006, "not in a waiting room");
		if (!HasTeam(s, teamID)) return Fail(s, 8007, "no such team");
		Member m = r.seats[r.IndexOf(s)];
		m.teamID = teamID;
		m.ready = false;
		PushRoom(r);
		return true;
	}

	/// <summary>Invites an online player to the inviter's room; the invited player gets the list of their invites.</summary>
	bool Invite(Session s, JsonObject body)
	{
		Room r = s.room;
		int userID = Int(body["userID"]);
		Session friend = online.FirstOrDefault(o => o.userID == userID);
		if (r == null || r.closed) return Fail(s, 8006, "not in a room");
		if (friend == null) return Fail(s, 8005, "the player is not online");
		if (friend.room == r) return Fail(s, 8006, "the player is in the room");
		invites.RemoveAll(i => Int(i["toUserID"]) == userID && (string)i["roomID"] == r.id);
		invites.Add(new JsonObject { ["toUserID"] = userID, ["userID"] = s.userID, ["stageID"] = r.stageID, ["roomID"] = r.id });
		friend.Push("inviteList", InviteList(friend));
		s.Push("friendInvite", new JsonObject
		{
			["userID"] = userID, ["baseID"] = friend.profile["baseID"]?.DeepClone(), ["level"] = friend.profile["level"]?.DeepClone(),
			["name"] = friend.profile["name"]?.DeepClone(), ["likeCount"] = friend.profile["likeCount"]?.DeepClone(),
		});
		return true;
	}

	JsonObject InviteList(Session s)
	{
		invites.RemoveAll(i => !rooms.Any(r => r.id == (string)i["roomID"] && !r.closed));
		var list = new JsonArray();
		foreach (JsonObject i in invites.Where(i => Int(i["toUserID"]) == s.userID))
			list.Add(new JsonObject { ["userID"] = i["userID"]?.DeepClone(), ["stageID"] = i["stageID"]?.DeepClone(), ["roomID"] = i["roomID"]?.DeepClone() });
		return new JsonObject { ["serverTime"] = Now(DateTime.Now), ["list"] = list };
	}

	bool GetInvite(Session s, JsonObject body)
	{
		s.Push("inviteList", InviteList(s));
		return true;
	}

	bool QuitRoom(Session s, JsonObject body)
	{
		if (s.room == null) return Fail(s, 8006, "not in a room");
		Leave(s, true);
		return true;
	}

	/// <summary>
	/// A player leaves their room (quits, is kicked or goes offline). The leader leaving a waiting room closes it for
	/// everyone; a battle goes on without the player (their turn passes).
	/// </summary>
	void Leave(Session s, bool answer)
	{
		Room r = s.room;
		int seat = r.IndexOf(s);
		s.room = null;
		if (seat < 0) return;
		Member member = r.seats[seat];
		member.left = true;
		if (answer) s.Push("quitedRoom", RoomInfo(r));
		if (!r.started)
		{
			r.seats[seat] = null;
			if (member.userID == r.leader || !r.members.Any())
			{
				r.closed = true;
				foreach (Member m in r.members) m.session.room = null;
				foreach (Member m in r.members.Append(member)) m.session.Push("roomClosed", new JsonObject());
			}
			else PushRoom(r);
			PushRoomCount(r.stageID);
			return;
		}
		if (!r.members.Any()) { r.closed = true; return; }
		r.leavePlayer.Add(seat);
		if (member.userID == r.leader) r.leader = r.members.First().userID;
		foreach (Member m in r.members) m.session.Push("playerLeave", new JsonObject { ["playerIndex"] = seat, ["canPass"] = r.members.Count() > 1 });
		if (r.userMove == seat) NextTurn(r, "playerLeave");
	}

	/// <summary>
	/// The leader sends a player out of the room: in a waiting room the others see the roster without them; in a
	/// battle only on the leader's own turn, and the leader's turn starts again.
	/// </summary>
	bool KickPlayer(Session s, JsonObject body)
	{
		Room r = s.room;
		if (r == null) return Fail(s, 8006, "not in a room");
		if (r.leader != s.userID) return Fail(s, 8004, "only the leader kicks");
		int seat = Array.FindIndex(r.seats, m => m != null && !m.left && m.userID == Int(body["userID"]));
		if (seat < 0 || r.seats[seat].session == s) return Fail(s, 8006, "no such player in the room");
		if (r.started && r.seats[r.userMove].session != s) return Fail(s, 8008, "not your turn");
		Member kicked = r.seats[seat];
		kicked.isKicked = true;
		kicked.left = true;
		kicked.session.room = null;
		kicked.session.Push("isKicked", new JsonObject());
		if (!r.started)
		{
			r.seats[seat] = null;
			PushRoom(r);
			PushRoomCount(r.stageID);
			return true;
		}
		r.leavePlayer.Add(seat);
		r.timeOut = DateTime.Now.AddSeconds(TurnSeconds);
		Broadcast(r, "kickPlayer", m => BattleMessage(r));
		return true;
	}

	/// <summary>In a waiting room: the player is ready (or not, again). In a battle: the player has played the turn out.</summary>
	bool Ready(Session s, JsonObject body)
	{
		Room r = s.room;
		if (r == null) return Fail(s, 8006, "not in a room");
		Member m = r.seats[r.IndexOf(s)];
		if (!r.started)
		{
			m.ready = !m.ready;
			PushRoom(r);
			return true;
		}
		m.ready = true;
		s.Push("readyOK", BattleMessage(r));
		if (r.members.All(x => x.ready)) Broadcast(r, "allReady", x => new JsonObject());
		return true;
	}

	// ---------------------------------------------------------------- the battle

	/// <summary>The leader starts the hunt once every other player is ready: each player's game loads the battle.</summary>
	bool StartBattle(Session s, JsonObject body)
	{
		Room r = s.room;
		if (r == null || r.started) return Fail(s, 8006, "not in a waiting room");
		if (r.leader != s.userID) return Fail(s, 8004, "only the leader starts");
		if (r.members.Any(m => m.session != s && !m.ready)) return Fail(s, 8009, "not everyone is ready");
		r.stage = game.CoopStage(r.stageID);
		r.started = true;
		r.maxMove = Int(r.stage["stage"]["maxMove"], 9999);
		foreach (JsonNode monster in r.stage["stageMonster"].AsArray()) r.monsterHp[Int(monster["stageMonsterID"])] = Int(monster["hp"]);
		foreach (Member m in r.members) m.ready = false;
		r.seed = Seeds();
		r.userMove = Array.FindIndex(r.seats, m => m != null && !m.left);
		r.timeOut = DateTime.Now.AddSeconds(TurnSeconds);
		PushRoomCount(r.stageID);
		Broadcast(r, "nextUserTurn", m => BattleRoom(r));
		return true;
	}

	JsonArray Seeds()
	{
		var seed = new JsonArray();
		for (int i = 0; i < 100; i++) seed.Add(random.Next(0, 100));
		return seed;
	}

	void Broadcast(Room r, string name, Func<Member, JsonObject> data)
	{
		foreach (Member m in r.members) m.session.Push(name, data(m));
	}

	/// <summary>The battle's room as the players' games read it (HunterGameData), with the serverTime and the turn's time out.</summary>
	JsonObject BattleMessage(Room r, bool whole = false)
	{
		var users = new JsonArray();
		for (int i = 0; i < Seats; i++)
		{
			Member m = r.seats[i];
			if (m == null || (m.left && !r.leavePlayer.Contains(i))) { users.Add(null); continue; }
			var user = new JsonObject
			{
				["userID"] = m.userID, ["baseID"] = m.profile["baseID"]?.DeepClone(), ["level"] = m.profile["level"]?.DeepClone(),
				["name"] = m.profile["name"]?.DeepClone(), ["teamID"] = m.teamID, ["index"] = i, ["midJoin"] = m.midJoin, ["reconnect"] = false,
				["point"] = m.point, ["moved"] = m.moved, ["isKicked"] = m.isKicked, ["likeCount"] = m.profile["likeCount"]?.DeepClone(),
				["money"] = 0, ["cards"] = 0, ["equipments"] = 0,
			};
			if (whole || r.newPlayer.Contains(i)) user["stageHero"] = StageHeroes(m, i);
			users.Add(user);
		}
		var room = new JsonObject
		{
			["roomID"] = r.id, ["stageID"] = r.stageID, ["leader"] = r.leader, ["midJoin"] = r.midJoin, ["users"] = users,
			["newSeed"] = r.seed.DeepClone(), ["userMove"] = r.userMove, ["userTurn"] = r.seats[r.userMove]?.userID ?? 0,
			["currentType"] = "user", ["currentAction"] = r.currentAction, ["gameOver"] = r.gameOver, ["itemUse"] = new JsonObject(),
			["canPass"] = r.members.Count() > 1, ["messageID"] = r.messageID, ["actionID"] = r.actionID, ["oldActionID"] = r.oldActionID,
			["leaderLogic"] = false, ["wait"] = 3000, ["maxMove"] = r.maxMove, ["move"] = r.move, ["totalPoint"] = r.members.Sum(m => m.point),
			["currentMap"] = r.currentMap,
		};
		if (r.lastAction != null) room["lastAction"] = r.lastAction.DeepClone();
		if (r.save != null)
		{
			room["save"] = r.save;
			room["saveMapID"] = r.saveMapID;
			room["saveActionID"] = r.saveActionID;
		}
		if (r.leavePlayer.Count > 0) room["leavePlayer"] = new JsonArray(r.leavePlayer.Select(i => (JsonNode)i).ToArray());
		if (r.newPlayer.Count > 0) room["newPlayer"] = new JsonArray(r.newPlayer.Select(i => (JsonNode)i).ToArray());
		return new JsonObject { ["room"] = room, ["serverTime"] = Now(DateTime.Now), ["timeOut"] = Now(r.timeOut) };
	}

	/// <summary>The room with the hunt's stage and every player's heroes: what a game needs to load the battle.</summary>
	JsonObject BattleRoom(Room r)
	{
		JsonObject message = BattleMessage(r, true);
		JsonObject room = message["room"].AsObject();
		foreach (var part in r.stage) room[part.Key] = part.Value.DeepClone();
		return message;
	}

	/// <summary>A member's heroes in the battle: their team's heroes, standing together at the seat's place on each map.</summary>
	static JsonArray StageHeroes(Member m, int seat)
	{
		var heroes = new JsonArray();
		JsonArray team = Team(m);
		for (int j = 0; j < team.Count; j++)
		{
			var hero = (JsonObject)team[j].DeepClone();
			hero["stageHeroID"] = seat * 10 + j + 1;
			hero["heroNo"] = j;
			hero["isLeader"] = j == 0 ? 1 : 0;
			hero["teamID"] = j;
			hero["x"] = 5 + 3 * seat;
			hero["y"] = 4;
			hero["pos"] = new JsonArray(new JsonObject { ["mapID"] = 1, ["x"] = 5 + 3 * seat, ["y"] = 4 });
			heroes.Add(hero);
		}
		return heroes;
	}

	/// <summary>The player whose turn it is (else an error and null).</summary>
	Member Mover(Session s)
	{
		Room r = s.room;
		if (r == null || !r.started) { Fail(s, 8006, "not in a battle"); return null; }
		if (r.seats[r.userMove]?.session != s) { Fail(s, 8008, "not your turn"); return null; }
		return r.seats[r.userMove];
	}

	/// <summary>The mover's action, move, skill, hero change or item: a new action id, and each player's game gets it.</summary>
	bool Relay(Session s, JsonObject body, string name, bool keep)
	{
		if (Mover(s) == null) return false;
		Room r = s.room;
		r.oldActionID = r.actionID++;
		if (keep) r.lastAction = body;
		Broadcast(r, name, m => BattleMessage(r));
		return true;
	}

	/// <summary>The mover's flick with what it did on the way (positions, collisions): replayed by the others; counts as a move.</summary>
	bool Move(Session s, JsonObject body)
	{
		Member mover = Mover(s);
		if (mover == null) return false;
		s.room.move++;
		mover.moved = true;
		Score(s.room, body);
		return Relay(s, body, "move", true);
	}

	/// <summary>The points each player's game reports of its own player.</summary>
	static void Score(Room r, JsonObject body)
	{
		foreach (JsonNode user in body["user"]?.AsArray() ?? new JsonArray())
		{
			Member m = r.members.FirstOrDefault(x => x.userID == Int(user["userID"]));
			if (m == null || user["point"] == null) continue;
			m.point = Int(user["point"]);
			m.kill = Int(user["kill"]);
			m.die = Int(user["die"]);
			m.damage = Int(user["damage"]);
			m.hurt = Int(user["hurt"]);
		}
	}

	/// <summary>
	/// The mover's monsters have acted: the room keeps the battle's save, and the turn goes to the next player. The hunt
	/// is over (each player gets the result) when every monster is dead; when every hero is dead or the moves are used
	/// up it waits for the leader to continue or end it.
	/// </summary>
	bool Monster(Session s, JsonObject body)
	{
		if (Mover(s) == null) return false;
		Room r = s.room;
		Save(r, body);
		Score(r, body);
		foreach (JsonNode monster in body["monster"]?.AsArray() ?? new JsonArray())
			if (r.monsterHp.ContainsKey(Int(monster["id"]))) r.monsterHp[Int(monster["id"])] = Int(monster["hp"]);
		if (r.monsterHp.Values.All(hp => hp <= 0)) { Finish(r, true); return true; }
		JsonArray heroes = body["hero"]?.AsArray() ?? new JsonArray();
		r.gameOver = r.move >= r.maxMove || (heroes.Count > 0 && heroes.All(h => Int(h["hp"]) <= 0));
		NextTurn(r, "monster", !r.gameOver);
		return true;
	}

	void Save(Room r, JsonObject body)
	{
		if (body["sync_save"] == null) return;
		r.save = (string)body["sync_save"];
		r.saveMapID = Int(body["saveMapID"], r.currentMap);
		r.saveActionID = r.actionID;
		r.messageID++;
	}

	/// <summary>The turn goes on: to the next player in the room (the leader, while the hunt waits to continue), with new seeds.</summary>
	void NextTurn(Room r, string action, bool next = true)
	{
		if (next)
		{
			for (int i = 1; i <= Seats; i++)
			{
				int seat = (r.userMove + i) % Seats;
				if (r.seats[seat] != null && !r.seats[seat].left) { r.userMove = seat; break; }
			}
		}
		if (r.gameOver) r.userMove = Array.FindIndex(r.seats, m => m != null && !m.left && m.userID == r.leader);
		r.currentAction = action;
		r.oldActionID = r.actionID++;
		r.seed = Seeds();
		r.timeOut = DateTime.Now.AddSeconds(TurnSeconds);
		foreach (Member m in r.members) m.ready = false;
		Broadcast(r, "nextUserTurn", m => BattleMessage(r));
		r.newPlayer.Clear();
		foreach (int seat in r.leavePlayer) if (r.seats[seat] != null && r.seats[seat].left) r.seats[seat] = null;
		r.leavePlayer.Clear();
	}

	bool ChangeMap(Session s, JsonObject body)
	{
		if (Mover(s) == null) return false;
		Room r = s.room;
		Save(r, body);
		r.currentMap = Int(body["nextMap"], r.currentMap);
		NextTurn(r, "changeMap", false);
		return true;
	}

	/// <summary>The mover passes the turn (when another player is there to take it).</summary>
	bool Pass(Session s, JsonObject body)
	{
		if (Mover(s) == null) return false;
		if (s.room.members.Count() < 2) return Fail(s, 8010, "no one to pass to");
		NextTurn(s.room, "pass");
		return true;
	}

	int Seat(Session s) { return s.room == null ? -1 : s.room.IndexOf(s); }

	bool Mark(Session s, JsonObject body)
	{
		if (s.room == null || !s.room.started) return Fail(s, 8006, "not in a battle");
		var mark = new JsonObject { ["playerIndex"] = Seat(s), ["x"] = body["x"]?.DeepClone(), ["y"] = body["y"]?.DeepClone() };
		foreach (Member m in s.room.members) if (m.session != s) m.session.Push("mark", new JsonObject { ["mark"] = mark.DeepClone() });
		return true;
	}

	bool Chat(Session s, JsonObject body)
	{
		if (s.room == null) return Fail(s, 8006, "not in a room");
		Broadcast(s.room, "msg", m => new JsonObject { ["message"] = new JsonObject { ["text"] = body["message"]?.DeepClone(), ["playerIndex"] = Seat(s) } });
		return true;
	}

	bool Emoji(Session s, JsonObject body)
	{
		if (s.room == null) return Fail(s, 8006, "not in a room");
		Broadcast(s.room, "emoji", m => new JsonObject { ["emoji"] = new JsonObject { ["emoji"] = body["emoji"]?.DeepClone(), ["playerIndex"] = Seat(s) } });
		return true;
	}

	/// <summary>Whether the player's game has seen every message and action of the battle so far.</summary>
	bool CheckSync(Session s, JsonObject body)
	{
		Room r = s.room;
		if (r == null || !r.started) return Fail(s, 8006, "not in a battle");
		JsonObject message = BattleMessage(r);
		message["synced"] = Int(body["messageID"]) == r.messageID && Int(body["actionID"]) == r.actionID;
		s.Push("checkSync", message);
		return true;
	}

	bool GetSave(Session s, JsonObject body)
	{
		Room r = s.room;
		if (r == null || !r.started) return Fail(s, 8006, "not in a battle");
		s.Push("syncSave", r.save == null ? new JsonObject() : BattleMessage(r));
		return true;
	}

	/// <summary>The leader continues the hunt that was over: the heroes stand again and the turn goes on.</summary>
	bool Continue(Session s, JsonObject body)
	{
		Room r = s.room;
		if (r == null || !r.gameOver) return Fail(s, 8006, "no hunt to continue");
		if (r.leader != s.userID) return Fail(s, 8004, "only the leader continues");
		Save(r, body);
		r.gameOver = false;
		r.maxMove = Math.Max(r.maxMove, r.move + Int(r.stage["stage"]["maxMove"], 9999));
		NextTurn(r, "continue", false);
		return true;
	}

	/// <summary>A player ends the battle: the leader ending the hunt that is over ends it for all; a player giving up leaves it.</summary>
	bool EndBattle(Session s, JsonObject body)
	{
		Room r = s.room;
		if (r == null || !r.started) return Fail(s, 8006, "not in a battle");
		if (r.gameOver && r.leader == s.userID) { Finish(r, false); return true; }
		Member m = r.seats[r.IndexOf(s)];
		JsonObject point = Point(r, m);
		Leave(s, false);
		s.Push("quited", new JsonObject());
		s.Push("result", game.CoopResult(m.userID, r.stageID, point, false));
		return true;
	}

	static JsonObject Point(Room r, Member m)
	{
		return new JsonObject { ["point"] = m.point, ["totalPoint"] = r.members.Sum(x => x.point), ["kill"] = m.kill, ["die"] = m.die, ["damage"] = m.damage, ["hurt"] = m.hurt };
	}

	/// <summary>The hunt is over: each player leaves the room (quited: their game waits for the result), then gets their result (the rewards when the monsters were all killed).</summary>
	void Finish(Room r, bool win)
	{
		r.closed = true;
		foreach (Member m in r.members.ToList())
		{
			m.session.room = null;
			m.session.Push("quited", new JsonObject());
			m.session.Push("result", game.CoopResult(m.userID, r.stageID, Point(r, m), win));
		}
	}
}
