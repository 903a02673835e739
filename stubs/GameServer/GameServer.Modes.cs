// The game server stand-in's game modes: a new account starts the tutorial (its user row's passTutorial 0: the basic
// tutorial, 1: drawing a card, 2: passed; the seeded player has passed it), whose world's stages the client plays in
// its tutorial scene; once every stage of the tutorial world is cleared the player is to draw a card, and the first
// draw passes the tutorial (the answers sync the user row). A minigame stage (a stage of a GAME world) comes with its reward table
// (stageGameReward: the reward of each point value, and the bonus for reaching the target total), and its result
// gives the reward of each throw's points (the match result's gamePoint), plus the bonus when they add up to the
// target.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	partial void AddModeActions()
	{
		Func<JsonObject, JsonObject> register = actions["auth register"];
		actions["auth register"] = body => NewAccountInTutorial(register(body));
		Func<JsonObject, JsonObject> newStage = actions["stage new"];
		actions["stage new"] = body => WithGameRewardTable(body, newStage);
		Func<JsonObject, JsonObject> stageResult = actions["stage result"];
		actions["stage result"] = body => WithTutorialCleared(WithGameRewards(body, stageResult));
		Func<JsonObject, JsonObject> gachaDraw = actions["gacha draw"];
		actions["gacha draw"] = body => WithTutorialStep(gachaDraw(body), 1);
	}

	const int TutorialWorld = 4; // World.WorldType.TUTORIAL

	/// <summary>After a stage's result: every stage of the tutorial world cleared, the basic tutorial is over.</summary>
	JsonObject WithTutorialCleared(JsonObject answer)
	{
		var tutorialStages = Table("stage").Where(st => Int(Row("world", Int(Row("chapter", Int(st["chapterID"]))?["worldID"]))?["type"]) == TutorialWorld).ToList();
		if (tutorialStages.Count > 0 && tutorialStages.All(st => Int(st["rating"]) > 0)) return WithTutorialStep(answer, 0);
		return answer;
	}

	/// <summary>The player at this step of the tutorial goes on to the next; the answer syncs the user row.</summary>
	JsonObject WithTutorialStep(JsonObject answer, int step)
	{
		if (answer["error"] != null || Int(Player["passTutorial"]) != step) return answer;
		Player["passTutorial"] = step + 1;
		return WithSync(answer, "user");
	}

	/// <summary>The account registered starts with the tutorial ahead.</summary>
	JsonObject NewAccountInTutorial(JsonObject answer)
	{
		if (answer["error"] == null) Player["passTutorial"] = 0;
		return answer;
	}

	List<JsonNode> GameRewardRows(int stageID)
	{
		return tables["stageGameReward"] == null ? new List<JsonNode>() : Table("stageGameReward").Where(r => Int(r["stageID"]) == stageID).ToList();
	}

	/// <summary>A new play of a minigame stage carries the stage's reward table.</summary>
	JsonObject WithGameRewardTable(JsonObject body, Func<JsonObject, JsonObject> newStage)
	{
		JsonObject answer = newStage(body);
		List<JsonNode> rows = GameRewardRows(Int(body["stageID"]));
		if (answer["stage"] != null && rows.Count > 0) answer["stageGameReward"] = new JsonArray(rows.Select(r => r.DeepClone()).ToArray());
		return answer;
	}

	/// <summary>
	/// The result of a minigame play: each throw's points give the reward of that point value, and the bonus is given
	/// when the points add up to its total; what they gave is synced with the answer.
	/// </summary>
	JsonObject WithGameRewards(JsonObject body, Func<JsonObject, JsonObject> stageResult)
	{
		List<JsonNode> rows = playing == null ? new List<JsonNode>() : GameRewardRows(Int(playing["stageID"]));
		JsonObject answer = stageResult(body);
		List<int> points = Ids(body["gamePoint"]);
		if (rows.Count == 0 || points.Count == 0 || !(answer["result"] is JsonObject)) return answer;

		var rewardIDs = new List<int>();
		foreach (int point in points)
			rewardIDs.AddRange(rows.Where(r => Int(r["isBonus"]) == 0 && Int(r["totalPoint"]) <= 0 && Int(r["point"]) == point).Select(r => Int(r["rewardID"])));
		rewardIDs.AddRange(rows.Where(r => Int(r["isBonus"]) == 1 && Int(r["totalPoint"]) == points.Sum()).Select(r => Int(r["rewardID"])));
		JsonObject given = GiveRewards(rewardIDs);
		if (given["error"] != null) return given;
		return WithSync(answer, ((JsonObject)given["sync"]).Select(t => t.Key).ToArray());
	}
}
