// What the co-op (hunting) server stand-in asks of the game server: who a player is (the one player by the token of
// their login, the seed's other players by their own token), the hunting stages, and a hunt's rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	/// <summary>The hunts each player has ended, by "userID stageID".</summary>
	readonly Dictionary<string, int> huntsPlayed = new Dictionary<string, int>();

	/// <summary>A player as the co-op server shows them (userID, name, level, baseID, likeCount) with their teams' heroes; null for a wrong token.</summary>
	internal JsonObject CoopPlayer(int userID, string token)
	{
		lock (gate)
		{
			if (userID == Int(user["userID"]))
			{
				if (this.token == null || token != this.token) return null;
				var teams = new JsonArray();
				foreach (JsonNode team in Table("team"))
				{
					var heroes = new JsonArray();
					foreach (JsonNode member in team["heroes"].AsArray())
					{
						JsonObject bag = Row("bag", Int(member["bagID"]));
						if (bag != null) heroes.Add(CoopHero(bag));
					}
					teams.Add(new JsonObject { ["teamId"] = team["teamId"].DeepClone(), ["heroes"] = heroes });
				}
				JsonObject player = Player;
				return new JsonObject
				{
					["userID"] = userID, ["name"] = player?["name"]?.DeepClone() ?? user["name"].DeepClone(), ["level"] = Int(player?["level"], 1),
					["baseID"] = Int(player?["baseID"]), ["likeCount"] = Int(player?["likeCount"]), ["teams"] = teams,
				};
			}
			JsonObject other = tables["coopPlayer"] == null ? null : Row("coopPlayer", userID);
			if (other == null || (string)other["token"] != token) return null;
			var otherTeams = new JsonArray();
			foreach (JsonNode team in other["teams"].AsArray())
			{
				var heroes = new JsonArray();
				foreach (JsonNode hero in team["heroes"].AsArray())
				{
					var bag = (JsonObject)Row("card", Int(hero["cardID"])).DeepClone();
					foreach (var field in hero.AsObject()) bag[field.Key] = field.Value.DeepClone();
					heroes.Add(CoopHero(bag));
				}
				otherTeams.Add(new JsonObject { ["teamId"] = team["teamId"].DeepClone(), ["heroes"] = heroes });
			}
			return new JsonObject
			{
				["userID"] = userID, ["name"] = other["name"].DeepClone(), ["level"] = Int(other["level"], 1),
				["baseID"] = Int(other["baseID"]), ["likeCount"] = Int(other["likeCount"]), ["teams"] = otherTeams,
			};
		}
	}

	/// <summary>A hero of a bag as a hunt takes it: the bag's row with the hero's skills.</summary>
	JsonObject CoopHero(JsonObject bag)
	{
		var hero = (JsonObject)bag.DeepClone();
		var skills = new JsonArray();
		foreach (JsonNode skill in Table("skill"))
			if (Int(skill["cardID"]) == Int(bag["cardID"])) skills.Add(skill.DeepClone());
		hero["skill"] = skills;
		return hero;
	}

	/// <summary>The stages of the hunting worlds (world type 10).</summary>
	internal List<JsonObject> CoopStages()
	{
		lock (gate)
		{
			var list = new List<JsonObject>();
			foreach (JsonNode stage in Table("stage"))
			{
				JsonObject chapter = Row("chapter", Int(stage["chapterID"]));
				JsonObject world = chapter == null ? null : Row("world", Int(chapter["worldID"]));
				if (world != null && Int(world["type"]) == 10) list.Add((JsonObject)stage.DeepClone());
			}
			return list;
		}
	}

	/// <summary>How many more times the player may hunt at the stage: its limit less the hunts they have ended.</summary>
	internal int CoopHuntsLeft(int userID, int stageID)
	{
		lock (gate)
		{
			JsonObject stage = Row("stage", stageID);
			huntsPlayed.TryGetValue(userID + " " + stageID, out int played);
			return Math.Max(0, Int(stage?["timesLimit"]) - played);
		}
	}

	/// <summary>A hunting stage's battle, in the shape StageDataLoader.Parse reads: the stage with its world, its monsters and objectives.</summary>
	internal JsonObject CoopStage(int stageID)
	{
		lock (gate)
		{
			JsonObject stage = Row("stage", stageID);
			JsonObject chapter = Row("chapter", Int(stage["chapterID"]));
			JsonObject world = Row("world", Int(chapter["worldID"]));
			var info = (JsonObject)stage.DeepClone();
			info["worldID"] = Int(world["worldID"]);
			info["worldType"] = Int(world["type"]);
			info["stageName"] = stage["name"]?.DeepClone();
			var monsters = new JsonArray();
			foreach (JsonNode m in Table("stageMonster"))
				if (Int(m["stageID"]) == stageID) monsters.Add(m.DeepClone());
			var objectives = new JsonArray();
			foreach (JsonNode o in Table("stageObjective"))
				if (Int(o["stageID"]) == stageID) objectives.Add(o.DeepClone());
			return new JsonObject { ["stage"] = info, ["stageMonster"] = monsters, ["stageObjective"] = objectives };
		}
	}

	/// <summary>
	/// A player's hunt is over: the hunt counts against their hunts left; a won hunt gives the stage's money and
	/// experience (to the one player's state, synced back; they level up as after a stage). The answer is what
	/// TempSceneController_Hunter reads:
	/// {result: {money, exp, user: {fromLevel, toLevel...}, huntingPoint}, sync}.
	/// </summary>
	internal JsonObject CoopResult(int userID, int stageID, JsonObject huntingPoint, bool win)
	{
		lock (gate)
		{
			string key = userID + " " + stageID;
			huntsPlayed[key] = (huntsPlayed.TryGetValue(key, out int played) ? played : 0) + 1;
			JsonObject stage = Row("stage", stageID);
			int money = win ? Int(stage["money"]) : 0, exp = win ? Int(stage["exp"]) : 0;
			bool mine = userID == Int(user["userID"]);
			JsonObject player = mine ? Player : null;
			int level = Int(player?["level"], 1), fromExp = Int(player?["exp"]);
			if (player != null && win)
			{
				player["money"] = Int(player["money"]) + money;
				player["exp"] = fromExp + exp;
				LevelUp(player, level);
			}
			var answer = new JsonObject
			{
				["result"] = new JsonObject
				{
					["code"] = 0, ["status"] = 1, ["money"] = money, ["moneyGain"] = money, ["exp"] = exp, ["huntingPoint"] = huntingPoint,
					["cards"] = new JsonArray(), ["equipments"] = new JsonArray(),
					["user"] = new JsonObject { ["userID"] = userID, ["fromLevel"] = level, ["toLevel"] = Int(player?["level"], level), ["fromExp"] = fromExp, ["toExp"] = fromExp + exp },
				},
			};
			return mine ? WithSync(answer, "user") : answer;
		}
	}
}
