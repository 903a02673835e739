using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using SolreDex.Socket.Data;
using UnityEngine;
using WebSocketSharp;
using Xunit;

/// <summary>
/// Hunter co-op: the game's socket (TempSocket over SocketController) on the co-op server stand-in, with other players
/// played by the test's own websocket clients (CoopClient), which send what a player's game sends.
/// </summary>
public class CoopTests : PlayerTest
{
	readonly GameServer server = new GameServer();
	readonly CoopServer coop;
	readonly List<CoopClient> clients = new List<CoopClient>();
	// what the game's lobby heard, by its socket key
	readonly List<KeyValuePair<TempSocket.SOCKET_KEY, object>> heard = new List<KeyValuePair<TempSocket.SOCKET_KEY, object>>();

	public CoopTests()
	{
		server.Start();
		coop = new CoopServer(server);
		coop.Start();
		ServerConnection.serverAddress = server.Address;
		SocketController.serverAddress = coop.Address;
	}

	public override void Dispose()
	{
		foreach (CoopClient c in clients) c.Dispose();
		coop.Dispose();
		server.Dispose();
		base.Dispose();
	}

	/// <summary>Another player's game on the co-op server (a seed player, 22001-22004): it sends and waits for messages as a game does.</summary>
	internal class CoopClient : IDisposable
	{
		readonly WebSocket socket;
		readonly List<KeyValuePair<string, JsonObject>> got = new List<KeyValuePair<string, JsonObject>>();
		public readonly int userID;

		public CoopClient(string address, int userID)
		{
			this.userID = userID;
			socket = new WebSocket(address);
			socket.OnMessage += (s, e) =>
			{
				JsonObject m = JsonNode.Parse(e.Data).AsObject();
				lock (got) got.Add(new KeyValuePair<string, JsonObject>((string)m["event"], m["data"].AsObject()));
			};
			socket.Connect();
			Send("init", new JsonObject { ["userID"] = userID, ["token"] = "coop-token-" + userID });
			WaitFor("teamInfo");
		}

		public void Send(string name, JsonObject data = null)
		{
			socket.Send(new JsonObject { ["event"] = name, ["data"] = data ?? new JsonObject() }.ToJsonString());
		}

		/// <summary>The first message of that name not taken yet (the game runs meanwhile).</summary>
		public JsonObject WaitFor(string name, Func<JsonObject, bool> where = null)
		{
			JsonObject found = null;
			BattleTests.StepUntil(() =>
			{
				if (found != null) return true;
				lock (got)
				{
					int i = got.FindIndex(m => m.Key == name && (where == null || where(m.Value)));
					if (i < 0) return false;
					found = got[i].Value;
					got.RemoveRange(0, i + 1);
					return true;
				}
			}, () => userID + " waits for " + name + "; got " + string.Join(", ", got.Select(m => m.Key)));
			return found;
		}

		public void Dispose() { socket.Close(); }
	}

	CoopClient Player(int userID)
	{
		var c = new CoopClient(coop.Address, userID);
		clients.Add(c);
		return c;
	}

	/// <summary>The seeded player logs in and opens the hunting pages: the game's socket connects and logs in.</summary>
	TempSocket OpenHunting()
	{
		PlayerPrefs.SetInt("UserId", 1001);
		PlayerPrefs.SetString("Secret", "seed-secret-1001");
		Engine.Start(ScreenId.COVER_PAGE);
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && UIController.getInstance() is MainUIController);
		MainUIController menu = (MainUIController)UIController.getInstance();
		BattleTests.StepUntil(() => !menu.fading);
		TempSocket socket = TempSocket.GetInstance();
		foreach (TempSocket.SOCKET_KEY key in Enum.GetValues(typeof(TempSocket.SOCKET_KEY)))
		{
			TempSocket.SOCKET_KEY k = key;
			socket.AddListener(k, o => heard.Add(new KeyValuePair<TempSocket.SOCKET_KEY, object>(k, o)));
		}
		menu.PageShow(MainUIController.MainUIPage.HUNTING_CHAPTER_SELECTION);
		Hear<TeamInfo>(TempSocket.SOCKET_KEY.INIT);
		return socket;
	}

	/// <summary>The next thing the game's lobby hears under that key.</summary>
	T Hear<T>(TempSocket.SOCKET_KEY key, Func<T, bool> where = null)
	{
		object found = null;
		BattleTests.StepUntil(() =>
		{
			if (found != null) return true;
			int i = heard.FindIndex(h => h.Key == key && (where == null || where((T)h.Value)));
			if (i < 0) return false;
			found = heard[i].Value;
			heard.RemoveRange(0, i + 1);
			return true;
		}, () => "waiting for " + key + "; heard " + string.Join(", ", heard.Select(h => h.Key)));
		return (T)found;
	}

	[Fact]
	public void PlayersMeetInARoomOfAHuntInviteAndGetReady()
	{
		TempSocket socket = OpenHunting();

		// the hunts, then the lobby of one: no room yet, its hunts left
		socket.getDistrict();
		DistrictInfo district = Hear<DistrictInfo>(TempSocket.SOCKET_KEY.GET_DISTRICT);
		Assert.Equal(new[] { 2200, 2201 }, district.huntingBoss.Select(b => b.stageID).OrderBy(i => i));
		socket.getLobby(2200);
		LobbyInfo lobby = Hear<LobbyInfo>(TempSocket.SOCKET_KEY.GET_LOBBY);
		Assert.Equal(3, lobby.districtInfo.remainTimes);
		Assert.Equal(0, lobby.districtInfo.roomCount);

		// the player opens a room with team 1 and leads it
		socket.newRoom(true, false, 1);
		Room room = Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_ROOM).room;
		Assert.Equal(1001, room.leader);
		Assert.Equal(new[] { 1001 }, room.users.Select(u => u.userID));
		Assert.Equal(new[] { 1, 2 }, room.users[0].stageHero.Select(h => h.bagID));

		// Nia sees the room in the lobby and takes a seat: the game sees her join
		CoopClient nia = Player(22001);
		nia.Send("getLobby", new JsonObject { ["stageID"] = 2200 });
		Assert.Equal(1, (int)nia.WaitFor("lobbyInfo")["districtInfo"]["roomCount"]);
		nia.Send("joinRoom", new JsonObject { ["roomID"] = room.roomID, ["teamID"] = 1 });
		nia.WaitFor("roomInfo");
		room = Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_PLAYER).room;
		Assert.Equal(new[] { 1001, 22001 }, room.users.Select(u => u.userID));

		// the player invites Oskar: he gets the invite to this room
		CoopClient oskar = Player(22002);
		socket.invite(22002);
		Assert.Equal("Oskar", Hear<RoomUser>(TempSocket.SOCKET_KEY.INVITE).name);
		JsonObject invites = oskar.WaitFor("inviteList");
		Assert.Equal(room.roomID, (string)invites["list"][0]["roomID"]);
		Assert.Equal(1001, (int)invites["list"][0]["userID"]);

		// Nia gets ready, the player changes team
		nia.Send("ready");
		Assert.True(Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_PLAYER).room.users[1].ready);
		socket.changeTeam(2);
		room = nia.WaitFor("roomInfo", m => (int)m["room"]["users"][0]["teamID"] == 2) is JsonObject r ? JsonUtility.FromJson<RoomInfo>(r.ToJsonString()).room : null;
		Assert.Equal(new[] { 3, 1 }, room.users[0].stageHero.Select(h => h.bagID));
	}
}
