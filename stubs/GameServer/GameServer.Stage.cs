// The battle's own actions of the game server stand-in (stage useItem, stage rebirth) and what a stage result gives
// beyond the money and experience of the core (GameServer.StageResult): the team's heroes' experience and levels (the
// cardExp table), the ranking stage's points (stageRankScore: the rules, userStageRank: the player's best three), the
// stage's missions cleared (stageMission), the partner's friend points (the friend or player table) and the stages a
// clear unlocks (the server's own lockedStage table: a row moves to the stage table when its unlockBy stage is won).
// Battle items (Stage.RewardType BOMBTICKET 16, SP 28, SHIELD 29, HP 30) are counted in the player's user row; the
// first use of a kind each day is free. Errors: 3201 no play under way, 3202 not enough tickets, 3203 no such item.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	public const int NoPlay = 3201, NotEnoughTickets = 3202, NoSuchBattleItem = 3203;

	// the user row's column of each battle item (Stage.RewardType)
	static readonly Dictionary<int, string> BattleItems = new Dictionary<int, string> { [16] = "bombTicket", [28] = "spTicket", [29] = "shieldTicket", [30] = "hpTicket" };

	/// <summary>The day each battle item was last used (its first use of a day is free).</summary>
	readonly Dictionary<int, DateTime> itemUsedOn = new Dictionary<int, DateTime>();

	partial void AddStageActions()
	{
		actions["stage useItem"] = UseBattleItem;
		actions["stage rebirth"] = Rebirth;
		Func<JsonObject, JsonObject> newStage = actions["stage new"], stageResult = actions["stage result"];
		actions["stage new"] = body =>
		{
			JsonObject answer = newStage(body);
			if (answer["error"] == null) { playing["partnerUserID"] = Int(body["partnerUserID"]); playing["teamID"] = Int(body["teamID"]); }
			return answer;
		};
		actions["stage result"] = body => WithProgress(body, playing, stageResult(body));
	}

	/// <summary>Uses a battle item in the play under way: free the first time of the day, else one of the player's tickets.</summary>
	JsonObject UseBattleItem(JsonObject body)
	{
		int type = Int(body["type"]);
		if (playing == null) return Error(NoPlay, "no play under way");
		if (!BattleItems.TryGetValue(type, out string column)) return Error(NoSuchBattleItem, "no such battle item");
		bool free = !itemUsedOn.TryGetValue(type, out DateTime day) || day != DateTime.Today;
		if (!free && Int(Player[column]) <= 0) return Error(NotEnoughTickets, "not enough " + column);
		if (!free) Player[column] = Int(Player[column]) - 1;
		itemUsedOn[type] = DateTime.Today;
		playing["itemUsed"] = true;
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 0, ["type"] = type, ["free"] = free } }, "user");
	}

	/// <summary>Spends one of the player's rebirth tickets in the play under way.</summary>
	JsonObject Rebirth(JsonObject body)
	{
		if (playing == null) return Error(NoPlay, "no play under way");
		if (Int(Player["rebirthTicket"]) <= 0) return Error(NotEnoughTickets, "no rebirth ticket");
		Player["rebirthTicket"] = Int(Player["rebirthTicket"]) - 1;
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 0 } }, "user");
	}

	/// <summary>A won play's result gets the heroes' experience, the ranking points, the missions, the partner and the unlocked stages.</summary>
	JsonObject WithProgress(JsonObject body, JsonObject play, JsonObject answer)
	{
		if (!(answer["result"] is JsonObject result) || Int(result["rating"]) == 0) return answer;
		int stageID = Int(play["stageID"]);
		result["noItemPass"] = play["itemUsed"] == null;
		result["hero"] = HeroesExp(Int(play["teamID"]), Int(play["exp"]));
		JsonObject rank = Table("stageRank").Select(r => r.AsObject()).FirstOrDefault(r => Int(r["stageID"]) == stageID);
		if (rank != null) result["rankPoint"] = RankPoints(rank, body);
		result["mission"] = Missions(stageID, body);
		JsonObject partner = Partner(Int(play["partnerUserID"]));
		if (partner != null)
		{
			result["friend"] = partner;
			result["palGain"] = Int(partner["friendPoint"]);
			Player["friendPoint"] = Int(Player["friendPoint"]) + Int(partner["friendPoint"]);
		}
		WithSync(answer, "user", "bag", "team", "stageMission", "userStageRank");
		List<JsonObject> unlocked = Table("lockedStage").Select(r => r.AsObject()).Where(r => Int(r["unlockBy"]) == stageID).ToList();
		foreach (JsonObject stage in unlocked)
		{
			Table("lockedStage").Remove(stage);
			stage.Remove("unlockBy");
			Table("stage").Add(stage);
		}
		// the stage table as a change, not whole: the stage played (its rating) updated, the unlocked ones inserted (new to the player)
		answer["sync"]["stage"] = new JsonObject
		{
			["tableName"] = "stage", ["key"] = "stageID", ["action"] = "update", ["store"] = "db",
			["updateData"] = new JsonArray(Row("stage", stageID).DeepClone()),
			["insertData"] = new JsonArray(unlocked.Select(s => s.DeepClone()).ToArray()),
		};
		return answer;
	}

	/// <summary>Each hero of the team gets the experience; its level is the highest of its card's cardExp rows it has reached (up to its maximum).</summary>
	JsonArray HeroesExp(int teamID, int exp)
	{
		var heroes = new JsonArray();
		foreach (JsonNode member in Row("team", teamID)?["heroes"]?.AsArray() ?? new JsonArray())
		{
			JsonObject bag = Row("bag", Int(member["bagID"]));
			if (bag == null) continue;
			int cardID = Int(bag["cardID"]), fromLevel = Int(bag["level"], 1), fromExp = Int(bag["exp"]);
			bag["exp"] = fromExp + exp;
			bag["level"] = Math.Min(Int(bag["maxLevel"], fromLevel), Table("cardExp").Where(r => Int(r["cardID"]) == cardID && Int(r["exp"]) <= Int(bag["exp"]))
				.Select(r => Int(r["level"])).DefaultIfEmpty(fromLevel).Max());
			heroes.Add(new JsonObject { ["cardID"] = cardID, ["fromLevel"] = fromLevel, ["toLevel"] = Int(bag["level"]), ["fromExp"] = fromExp, ["toExp"] = Int(bag["exp"]) });
		}
		return heroes;
	}

	/// <summary>
	/// A ranking stage's points by its scoring rules (type 1: 1000 a monster killed; type 2: the team's HP left, 1000 at
	/// full HP); the player's best three scores of the day make the ranking's points.
	/// </summary>
	JsonObject RankPoints(JsonObject rank, JsonObject body)
	{
		int rankID = Int(rank["stageRankID"]);
		JsonArray monsters = body["monsters"]?.AsArray() ?? new JsonArray(), heroes = body["heroes"]?.AsArray() ?? new JsonArray();
		double maxHP = heroes.Sum(h => (double)h["maxHP"]);
		var scores = new JsonArray();
		foreach (JsonNode rule in Table("stageRankScore").Where(r => Int(r["stageRankID"]) == rankID))
		{
			int type = Int(rule["type"]);
			int point = type == 1 ? 1000 * monsters.Count(m => Int(m["status"]) != 0)
				: type == 2 && maxHP > 0 ? (int)(1000 * heroes.Sum(h => Math.Max(0, (double)h["hp"])) / maxHP) : 0;
			scores.Add(new JsonObject { ["type"] = type, ["point"] = point });
		}
		int total = scores.Sum(s => Int(s["point"]));
		JsonObject mine = Row("userStageRank", rankID);
		if (mine != null)
		{
			List<int> best = (mine["bestPoints"]?.AsArray() ?? new JsonArray()).Select(p => Int(p)).Append(total).OrderByDescending(p => p).Take(3).ToList();
			mine["bestPoints"] = new JsonArray(best.Select(p => (JsonNode)p).ToArray());
			mine["point"] = best.Sum();
		}
		return new JsonObject { ["stageRankID"] = rankID, ["total"] = total, ["score"] = scores };
	}

	/// <summary>The stage's missions not yet cleared that this play clears (param maxMove: won within that many moves; allAlive: no hero fell); they are marked clear.</summary>
	JsonArray Missions(int stageID, JsonObject body)
	{
		var cleared = new JsonArray();
		foreach (JsonObject mission in Table("stageMission").Select(r => r.AsObject()).Where(r => Int(r["stageID"]) == stageID && r["clear"]?.GetValue<bool>() != true))
		{
			JsonObject rule = JsonNode.Parse((string)mission["param"] ?? "{}").AsObject();
			bool done = (rule["maxMove"] == null || Int(body["move"]) <= Int(rule["maxMove"]))
				&& (rule["allAlive"] == null || (body["heroes"]?.AsArray() ?? new JsonArray()).All(h => (double)h["hp"] > 0));
			if (!done) continue;
			mission["clear"] = true;
			cleared.Add(Int(mission["stageMissionID"]));
		}
		return cleared;
	}

	/// <summary>The partner of the play as the result names it (a friend gives 10 friend points, another player 5); null without one.</summary>
	JsonObject Partner(int userID)
	{
		if (userID == 0) return null;
		JsonObject friend = Table("friend").Select(r => r.AsObject()).FirstOrDefault(r => Int(r["userID"]) == userID && r["isFriend"]?.GetValue<bool>() == true);
		JsonObject other = friend ?? Row("player", userID);
		if (other == null) return null;
		return new JsonObject { ["userID"] = userID, ["name"] = other["name"]?.DeepClone(), ["isFriend"] = friend != null, ["friendPoint"] = friend != null ? 10 : 5 };
	}
}
