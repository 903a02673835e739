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
	readonly CoopServer coop;
	readonly List<CoopClient> clients = new List<CoopClient>();
	// what the game's lobby heard, by its socket key
	readonly List<KeyValuePair<TempSocket.SOCKET_KEY, object>> heard = new List<KeyValuePair<TempSocket.SOCKET_KEY, object>>();

	public CoopTests()
	{
		Serve();
		coop = new CoopServer(server);
		coop.Start();
		SocketController.serverAddress = coop.Address;
	}

	public override void Dispose()
	{
		foreach (CoopClient c in clients) c.Dispose();
		coop.Dispose();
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
	public void PlayersMeetInARoomOfAHuntInviteGetReadyAndLeave()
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

		// Oskar takes the invite (the lobby hears the roster again, newPlayer); the leader kicks him out (Nia may not),
		// invites him again and leaves: the room closes for Nia, and Oskar's lobby counts no invite to it
		socket.newPlayer();
		oskar.Send("joinRoom", new JsonObject { ["roomID"] = room.roomID, ["teamID"] = 1 });
		Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_PLAYER, x => x.room.users.Count == 3);
		nia.Send("kickPlayer", new JsonObject { ["userID"] = 22002 });
		Assert.Equal(8004, (int)nia.WaitFor("error")["error"]["code"]);
		socket.kickPlayer(22002);
		oskar.WaitFor("isKicked");
		Assert.Equal(new[] { 1001, 22001 }, Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_PLAYER).room.users.Select(u => u.userID));
		socket.invite(22002);
		oskar.WaitFor("inviteList");
		socket.quitRoom();
		Hear<RoomInfo>(TempSocket.SOCKET_KEY.QUIT_ROOM);
		Hear<WaitReady>(TempSocket.SOCKET_KEY.ROOM_CLOSED);
		nia.WaitFor("roomClosed");
		oskar.Send("getLobby", new JsonObject { ["stageID"] = 2200 });
		Assert.Equal(0, (int)oskar.WaitFor("lobbyInfo")["districtInfo"]["inviteCount"]);
	}

	/// <summary>The player leads a room of this hunt with Nia in it, ready; the player starts the hunt and the game loads the battle.</summary>
	TempSceneController_Hunter StartHunt(out CoopClient nia, int stageID = 2200)
	{
		TempSocket socket = OpenHunting();
		socket.getLobby(stageID);
		Hear<LobbyInfo>(TempSocket.SOCKET_KEY.GET_LOBBY);
		socket.newRoom(true, false, 1);
		Room room = Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_ROOM).room;
		nia = Player(22001);
		nia.Send("joinRoom", new JsonObject { ["roomID"] = room.roomID, ["teamID"] = 1 });
		nia.WaitFor("roomInfo");
		nia.Send("ready");
		Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_PLAYER, r => r.room.users.Count == 2 && r.room.users[1].ready);
		socket.startBattle();
		nia.WaitFor("nextUserTurn");
		BattleTests.StepUntil(() => TempSceneController_Hunter.hunterInstance != null && TempSceneController_Hunter.hunterInstance.battleState == BattleProcess.BattleStates.ROUNDLOOP);
		return TempSceneController_Hunter.hunterInstance;
	}

	/// <summary>
	/// Another player's game at a new turn (nextUserTurn): it has played the turn out (ready) and checks that it has seen
	/// every message and action of the battle (checkSync); the room's answer tells whose turn it is.
	/// </summary>
	internal static JsonObject NextTurn(CoopClient c)
	{
		JsonObject room = c.WaitFor("nextUserTurn")["room"].AsObject();
		c.Send("ready", new JsonObject { ["userList"] = new JsonArray() });
		c.WaitFor("readyOK");
		c.Send("checkSync", new JsonObject { ["messageID"] = (int)room["messageID"], ["actionID"] = (int)room["actionID"] });
		JsonObject sync = c.WaitFor("checkSync");
		Assert.True((bool)sync["synced"]);
		return sync["room"].AsObject();
	}

	/// <summary>
	/// Waits for the game's player's turn (the game's check of the turn says it is theirs) to take their flick, on even
	/// draws: the turn's seeds are the server's chance (a critical, say), which the flick's result must not rest on.
	/// </summary>
	static void OwnTurn(TempSceneController_Hunter battle)
	{
		BattleTests.StepUntil(() => battle.isSelfRound && battle.roundState == BattleProcess.RoundStates.HEROSTART && battle.userInputController.isEnable());
		List<int> seed = battle.hunterGameData.seed;
		for (int i = 0; i < seed.Count; i++) seed[i] = 50;
	}

	/// <summary>Another player's flick as their game sends it: the action, then the move with the flick and their points.</summary>
	internal static void FlickOf(CoopClient c, Vector2 dir, int point)
	{
		c.Send("action", new JsonObject { ["action"] = "flick" });
		c.WaitFor("actioned");
		c.Send("move", new JsonObject
		{
			["moveData"] = new JsonObject { ["dirX"] = dir.x, ["dirY"] = dir.y, ["speed"] = 12f, ["flickTime"] = 0.06f, ["leftUp"] = true, ["holdFlick"] = false, ["teamId"] = 0 },
			["user"] = new JsonArray(new JsonObject { ["userID"] = c.userID, ["point"] = point, ["kill"] = 0, ["damage"] = 0, ["hurt"] = 0, ["die"] = 0 }),
			["currentMap"] = 1,
		});
		c.WaitFor("move");
	}

	[Fact]
	public void HuntStartsInBothGamesAMoveShowsOnTheOthersFieldAndTheHuntEndsForBoth()
	{
		TempSceneController_Hunter battle = StartHunt(out CoopClient nia);
		Assert.Equal(new[] { 1001, 22001 }, battle.hunterGameData.users.Where(u => u != null).Select(u => u.userID));
		Assert.Equal(new[] { 2, 1 }, battle.GetHunterHeroList().Select(l => l.Count)); // the player's team 1, Nia's one hero

		// the player's turn first (the leader's seat): the flick goes to Nia's game with what it did
		OwnTurn(battle);
		Heros hero = battle.heroesList[0];
		Monster boss = battle.getActiveMonsterList()[0];
		boss.dropReward.Add(new RewardServerData { reward = Stage.RewardType.COINS, value = 50, getType = Stage.GetType.LAST }); // 50 coins to whoever strikes it last
		Vector3 start = hero.transform.position;
		BattleTests.Flick(battle, start, start + (boss.transform.position - start).normalized * 3);
		JsonObject move = nia.WaitFor("move")["room"]["lastAction"].AsObject();
		Vector2 flicked = new Vector2((float)move["moveData"]["dirX"], (float)move["moveData"]["dirY"]);
		Vector2 aim = ((Vector2)(boss.transform.position - start)).normalized;
		Assert.True(flicked.normalized.x * aim.x + flicked.normalized.y * aim.y > 0.999f);
		JsonObject beforeEnd = move["sync_beforeHeroEnd"]["hero"][0].AsObject();

		// the turn passes to Nia: the game waits, and replays her flick on its field
		JsonObject room = NextTurn(nia);
		Assert.Equal(1, (int)room["userMove"]);
		BattleTests.StepUntil(() => !battle.isSelfRound && battle.roundState == BattleProcess.RoundStates.HEROSTART);
		Assert.Equal(new Vector2((float)beforeEnd["x"], (float)beforeEnd["y"]), (Vector2)hero.transform.position);
		Heros niaHero = battle.heroesList[1];
		Vector3 niaStart = niaHero.transform.position;
		FlickOf(nia, new Vector2(-1, 0), 5);
		BattleTests.StepUntil(() => niaHero.transform.position.x < niaStart.x - 1 && niaHero.GetComponent<Rigidbody2D>().velocity == Vector2.zero);
		Assert.Equal(niaStart.y, niaHero.transform.position.y, 2);
		nia.Send("monster", new JsonObject { ["user"] = new JsonArray(new JsonObject { ["userID"] = 22001, ["point"] = 5, ["kill"] = 0, ["damage"] = 0, ["hurt"] = 0, ["die"] = 0 }) });

		// the player's turn again: a flick at the boss, which falls; then the hunt is over for both, with its result
		Assert.Equal(0, (int)NextTurn(nia)["userMove"]);
		OwnTurn(battle);
		int money = DB.GetInstance().getUser().money;
		start = hero.transform.position;
		BattleTests.Flick(battle, start, start + (boss.transform.position - start).normalized * 3);
		nia.WaitFor("quited");
		JsonObject result = nia.WaitFor("result")["result"].AsObject();
		Assert.True(boss.isDie());
		Assert.Equal(50, (int)battle.money); // its last hit the player's
		Assert.Equal(300, (int)result["money"]);
		Assert.Equal(5, (int)result["huntingPoint"]["point"]);
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && UIController.getInstance() is MainUIController menu && menu.currentPage == MainUIController.MainUIPage.BATTLERESULT);
		ServerReturnResultData mine = GlobalData.GetInstance().hunterMatchResultData;
		Assert.Equal(300, mine.money);
		Assert.Equal(battle.getCurrentScore(), mine.huntingPoint.point);
		Assert.Equal(mine.huntingPoint.point + 5, mine.huntingPoint.totalPoint);
		Assert.Equal(money + 300, DB.GetInstance().getUser().money); // the reward synced into the local DB

		// the hunting result popup: the hunt's transcript (total points, points, kills, deaths, damage, hurt), its coins and exp
		var page = (UIBattleResult_MainUICanvas)Game.mainUIController.currentMainUICanvas;
		UIBattleResult_Hunting_Popup popup = null;
		BattleTests.StepUntil(() => (popup = page.content_RT.GetComponentInChildren<UIBattleResult_Hunting_Popup>()) != null);
		ServerReturnResultData.HuntingPoint points = mine.huntingPoint;
		Assert.Equal(new[] { points.totalPoint, points.point, points.kill, points.die, points.damage, points.hurt }.Select(n => n.ToNumberString()),
			popup.GetComponentInChildren<UIBattleResult_HuntingTranscript>().value_Labels.Select(l => l.text));
		UIBattleResult_Loot loot = popup.GetComponentInChildren<UIBattleResult_Loot>();
		Assert.Equal(new[] { "300", "120" }, new[] { loot.rewardCoin_Label.text, loot.rewardExp_Label.text });
		popup.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();

		// the hunt's 120 exp takes the player's 120 past level 4's 200: the level up (AP refilled), then MAIN at level 4
		UserLevelUpPopup levelUp = BattleHudTests.Popped<UserLevelUpPopup>();
		Assert.Equal(string.Format(StringDefine.ALERT_BATTLE_RESULT_LEVEL_UP, 4), levelUp.levelUp_Label.text);
		levelUp.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();
		BattleTests.StepUntil(() => Game.mainUIController.currentPage == MainUIController.MainUIPage.MAIN);
		Assert.Equal("4", Game.mainUIController.uIPlayerInfo.levelLabel.text);
	}

	/// <summary>In the battle the players talk: a chat message, an emoji and a mark on the field reach the other players' games.</summary>
	[Fact]
	public void ChatEmojiAndMarksReachTheOtherPlayer()
	{
		TempSceneController_Hunter battle = StartHunt(out CoopClient nia);
		BattleUIController_Hunter ui = BattleUIController_Hunter.instance;
		OwnTurn(battle);

		battle.sendMessage("Go left");
		JsonObject message = nia.WaitFor("msg")["message"].AsObject();
		Assert.Equal("Go left", (string)message["text"]);
		Assert.Equal(0, (int)message["playerIndex"]);
		BattleTests.StepUntil(() => ui.chatLog.Count == 1);
		Assert.Equal("Go left", ui.messages[0].msg.text);

		nia.Send("emoji", new JsonObject { ["emoji"] = 3 });
		BattleTests.StepUntil(() => ui.emojis[1].showing);
		HunterChatData said = ui.chatLog.Last();
		Assert.True(said.isEmoji);
		Assert.Equal(3, said.emoji);
		Assert.Equal("Nia", said.userName);

		// the player marks a spot (the mark button, then a tap): Nia's game gets it; Nia's mark shows on the field
		Vector3 spot = new Vector3(14, 14, 0), tap = BattleFieldCamera.getInstance().battleFieldCamera.WorldToScreenPoint(spot);
		battle.onClickMark();
		Input.SimulateMouse(tap, true);
		Engine.Step();
		Input.SimulateMouse(tap, false);
		Engine.Step();
		JsonObject mark = nia.WaitFor("mark")["mark"].AsObject();
		Assert.Equal(0, (int)mark["playerIndex"]);
		Assert.Equal(spot.x, (float)mark["x"], 1);
		Assert.Equal(spot.y, (float)mark["y"], 1);
		nia.Send("mark", new JsonObject { ["x"] = 3f, ["y"] = 5f });
		BattleTests.StepUntil(() => UnityEngine.Object.FindObjectsOfType<HunterMark>().Any(m => m.text.text == "2"));
		HunterMark hers = UnityEngine.Object.FindObjectsOfType<HunterMark>().Single(m => m.text.text == "2");
		Assert.Equal(new Vector2(3, 5), (Vector2)hers.transform.position);
	}

	/// <summary>
	/// The game asks to join a room the co-op server refuses: a full room (4 seats taken), a closed one (its leader
	/// left), one whose battle has started without mid-battle joins. The game's lobby hears the server's error.
	/// </summary>
	[Theory]
	[InlineData("full", 8002)]
	[InlineData("closed", 8001)]
	[InlineData("started", 8003)]
	public void JoiningARoomThatIsFullClosedOrStartedIsRefused(string room, int code)
	{
		TempSocket socket = OpenHunting();
		CoopClient nia = Player(22001);
		nia.Send("getLobby", new JsonObject { ["stageID"] = 2200 });
		nia.WaitFor("lobbyInfo");
		nia.Send("newRoom", new JsonObject { ["canJoin"] = true, ["midJoin"] = false, ["teamID"] = 1 });
		string roomID = (string)nia.WaitFor("roomInfo")["room"]["roomID"];
		if (room == "full")
		{
			foreach (int other in new[] { 22002, 22003, 22004 })
			{
				Player(other).Send("joinRoom", new JsonObject { ["roomID"] = roomID, ["teamID"] = 1 });
				nia.WaitFor("roomInfo", m => m["room"]["users"].AsArray().Any(u => (int)u["userID"] == other));
			}
		}
		else if (room == "closed")
		{
			nia.Send("quitRoom");
			nia.WaitFor("roomClosed");
		}
		else
		{
			nia.Send("startBattle");
			nia.WaitFor("nextUserTurn");
		}

		socket.joinRoom(roomID, 1);
		string error = Hear<string>(TempSocket.SOCKET_KEY.ERROR_HANDLE);
		Assert.Equal(code, (int)JsonNode.Parse(error)["error"]["code"]);
		Assert.False(socket.connected);
		Assert.DoesNotContain(heard, h => h.Key == TempSocket.SOCKET_KEY.JOIN_ROOM);
	}

	/// <summary>
	/// Turns: out of turn the game's flick does nothing and sends nothing; the player whose turn it is passes it to the
	/// next seat (the pass button takes only on the player's own turn, with another player there); a player who gives
	/// up leaves the battle, and the others are told.
	/// </summary>
	[Fact]
	public void OnlyThePlayerWhoseTurnItIsActsAndPassesTheTurn()
	{
		TempSceneController_Hunter battle = StartHunt(out CoopClient nia);
		OwnTurn(battle);
		BattleUIHunterTimer timer = BattleUIController_Hunter.instance.timer;
		Assert.True(timer.g1.activeSelf && timer.passButton.interactable); // the pass button shown, and it takes

		// the player passes: Nia's turn
		timer.onClickPass();
		Assert.Equal(1, (int)NextTurn(nia)["userMove"]);
		BattleTests.StepUntil(() => !battle.isSelfRound && battle.roundState == BattleProcess.RoundStates.HEROSTART);
		Assert.False(timer.g1.activeSelf);

		// out of turn: the flick moves nothing and nothing goes to the server
		Heros hero = battle.heroesList[0];
		Vector3 at = hero.transform.position;
		int sent = coop.Received.Count(m => m.userID == 1001);
		BattleTests.Flick(battle, at, at + new Vector3(0, 3, 0));
		Engine.Step(60);
		Assert.Equal(at, hero.transform.position);
		Assert.Equal(sent, coop.Received.Count(m => m.userID == 1001));

		// Nia passes back, then gives up: the game is told she left
		nia.Send("pass");
		Assert.Equal(0, (int)NextTurn(nia)["userMove"]);
		OwnTurn(battle);
		nia.Send("endBattle");
		nia.WaitFor("quited");
		Assert.Equal(0, (int)nia.WaitFor("result")["result"]["money"]); // given up: no rewards
		BattleTests.StepUntil(() => !battle.hunterGameData.canPass);
		Engine.Step(30);
		Assert.True(timer.g1.activeSelf);
		Assert.False(timer.passButton.interactable); // no one left to pass to
	}

	/// <summary>
	/// Nia leaves the room before the hunt starts and leaves her seat empty before Oskar's: the battle loads with each
	/// player's heroes at their seat, none at the empty one.
	/// </summary>
	[Fact]
	public void AHuntWithAnEmptySeatBeforeAnotherPlayersLoadsEachPlayersHeroesAtTheirSeat()
	{
		TempSocket socket = OpenHunting();
		socket.getLobby(2200);
		Hear<LobbyInfo>(TempSocket.SOCKET_KEY.GET_LOBBY);
		socket.newRoom(true, false, 1);
		Room room = Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_ROOM).room;
		CoopClient nia = Player(22001), oskar = Player(22002);
		nia.Send("joinRoom", new JsonObject { ["roomID"] = room.roomID, ["teamID"] = 1 });
		nia.WaitFor("roomInfo");
		oskar.Send("joinRoom", new JsonObject { ["roomID"] = room.roomID, ["teamID"] = 1 });
		oskar.WaitFor("roomInfo");
		nia.Send("quitRoom");
		nia.WaitFor("quitedRoom");
		oskar.Send("ready");
		Hear<RoomInfo>(TempSocket.SOCKET_KEY.NEW_PLAYER, r => r.room.users.Count == 2 && r.room.users[1].ready);
		socket.startBattle();
		oskar.WaitFor("nextUserTurn");
		BattleTests.StepUntil(() => TempSceneController_Hunter.hunterInstance != null && TempSceneController_Hunter.hunterInstance.battleState == BattleProcess.BattleStates.ROUNDLOOP);
		TempSceneController_Hunter battle = TempSceneController_Hunter.hunterInstance;
		Assert.Null(battle.hunterGameData.users[1]);
		Assert.Equal(new[] { 2, 0, 1 }, battle.GetHunterHeroList().Select(l => l.Count));
		Assert.Same(battle.heroesList[2], battle.GetHunterHeroList()[2][0]);
	}

	/// <summary>
	/// Kicks: in the battle only the leader, on their own turn before their hero moves, may kick another player still
	/// there (the teammates panel's slot asks to confirm); the kicked player is sent out and their heroes leave the field.
	/// </summary>
	[Fact]
	public void OnlyTheLeaderOnTheirTurnKicksAnotherPlayer()
	{
		TempSceneController_Hunter battle = StartHunt(out CoopClient nia);
		List<BattleUIHunterTeammatePopupSlot> slots = BattleUIController_Hunter.instance.teammateSlots;
		UIAlertPopup alert = UIController.getInstance().uIAlertPopup;
		alert.gameObject.SetActive(false);
		OwnTurn(battle);

		slots[0].onClickSlot(); // the player's own slot
		Assert.False(alert.gameObject.activeSelf);
		battle.pass(); // Nia's turn: not the player's
		NextTurn(nia);
		BattleTests.StepUntil(() => !battle.isSelfRound && battle.roundState == BattleProcess.RoundStates.HEROSTART);
		slots[1].onClickSlot();
		Assert.False(alert.gameObject.activeSelf);
		nia.Send("pass");
		NextTurn(nia);
		OwnTurn(battle);

		slots[1].onClickSlot(); // Nia's slot on the player's turn: asked, confirmed
		Assert.True(alert.gameObject.activeSelf);
		alert.rightButton.onClick.Invoke();
		nia.WaitFor("isKicked");
		Assert.True(battle.hunterGameData.users[1].isKicked);
		slots[1].onClickSlot(); // already kicked
		Assert.False(alert.gameObject.activeSelf);

		// the player's turn goes on; at the next turn (the player's again) Nia's hero is gone
		Heros hero = battle.heroesList[0];
		OwnTurn(battle);
		BattleTests.Flick(battle, hero.transform.position, hero.transform.position + new Vector3(0, 2, 0));
		BattleTests.StepUntil(() => battle.hunterGameData.users[1] == null && battle.isSelfRound && battle.roundState == BattleProcess.RoundStates.HEROSTART);
		Assert.Null(battle.heroesList[1]);
		Assert.Empty(battle.GetHunterHeroList()[1]);
	}
}
