// The game server stand-in's social area: friends (the partners table "friend", the requests "friendRequest", the
// other players "player" a search finds), co-op mission help ("userMission") and the ranking event ("stageRank",
// the player's record "userStageRank", its rewards "stageRankReward" and those earned "userStageRankReward", the
// leaderboard's other players "rankBoard"). Errors: 3002 no such player, request, friend, mission or reward;
// 3003 not allowed now (already friends or asked, not asking, already collected, nothing to collect); 3004 the
// friend list is full (ErrorHandler.ErrorCode.FRIEND_LIST_FULL).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	partial void AddSocialActions()
	{
		actions["friend sync"] = FriendSync;
		actions["friend search"] = body => FriendSearch(Int(body["userID"]));
		actions["friend request"] = body => FriendRequest(Int(body["toUserID"]));
		actions["friend accept"] = body => FriendAnswer(Int(body["friendRequestID"]), true);
		actions["friend reject"] = body => FriendAnswer(Int(body["friendRequestID"]), false);
		actions["friend cancel"] = body => FriendCancel(Int(body["friendRequestID"]));
		actions["friend delete"] = body => FriendDelete(Int(body["friendUserID"]));
		actions["friend buff"] = body => FriendBuff(Int(body["friendUserID"]));
		actions["friend like"] = FriendLike;
		actions["mission askHelp"] = body => MissionHelp(Int(body["userMissionID"]), true, true);
		actions["mission cancelAskHelp"] = body => MissionHelp(Int(body["userMissionID"]), true, false);
		actions["mission help"] = body => MissionHelp(Int(body["userMissionID"]), false, true);
		actions["mission cancelHelp"] = body => MissionHelp(Int(body["userMissionID"]), false, false);
		actions["rank sync"] = body => RankSync();
		actions["rank collect"] = body => RankCollect(r => Int(r["stageRankRewardID"]) == Int(body["stageRankRewardID"]));
		actions["rank collectAll"] = body => RankCollect(r => Int(r["type"]) == Int(body["type"]));
	}

	int Me { get { return Int(user["userID"]); } }

	static JsonObject Done() { return new JsonObject { ["result"] = new JsonObject { ["code"] = 0 } }; }

	IEnumerable<JsonObject> Rows(string table) { return Table(table).Select(r => r.AsObject()); }

	List<JsonObject> Friends { get { return Rows("friend").Where(f => (bool?)f["isFriend"] == true).ToList(); } }

	/// <summary>
	/// The partners a stage may be played with: the friends, and the other players met too when "all"; each one's card
	/// filled from the card table, with its skills, as a play lends it (StageFriend).
	/// </summary>
	JsonObject FriendSync(JsonObject body)
	{
		JsonObject answer = WithSync(Done(), "friend");
		List<JsonObject> partners = (bool?)body["all"] == true ? Rows("friend").ToList() : Friends;
		answer["sync"]["friend"]["data"] = new JsonArray(partners.Select(PartnerShown).ToArray());
		return answer;
	}

	JsonNode PartnerShown(JsonObject friend)
	{
		var shown = (JsonObject)friend.DeepClone();
		JsonObject hero = LentCard(friend);
		hero["skills"] ??= CardSkills(Int(hero["cardID"]));
		shown["card"] = hero;
		return shown;
	}

	/// <summary>A partner's hero: its card's row, with the partner's own card fields over it.</summary>
	JsonObject LentCard(JsonObject friend)
	{
		JsonObject card = friend["card"].AsObject();
		var hero = (JsonObject)(Row("card", Int(card["cardID"]))?.DeepClone() ?? new JsonObject());
		foreach (var field in card) hero[field.Key] = field.Value?.DeepClone();
		return hero;
	}

	/// <summary>A card's skill rows.</summary>
	JsonArray CardSkills(int cardID) { return new JsonArray(Rows("skill").Where(s => Int(s["cardID"]) == cardID).Select(s => s.DeepClone()).ToArray()); }

	/// <summary>A hero card as a player shows it: the card's row at that level, with its skills.</summary>
	JsonObject ShownCard(int cardID, int level)
	{
		var card = (JsonObject)Row("card", cardID)?.DeepClone() ?? new JsonObject { ["cardID"] = cardID };
		card["level"] = level;
		card["skills"] = CardSkills(cardID);
		return card;
	}

	/// <summary>A player by id: {userID, name, level} and the card they show (the player's own: the first team's leader).</summary>
	JsonObject FriendSearch(int userID)
	{
		JsonObject other = Row("player", userID);
		if (userID == Me)
		{
			JsonObject leader = Row("bag", Int(Row("team", 1)?["heroes"]?[0]?["bagID"]));
			return new JsonObject
			{
				["user"] = new JsonObject { ["userID"] = Me, ["name"] = user["name"]?.DeepClone(), ["level"] = Int(Player["level"], 1) },
				["card"] = leader == null ? null : ShownCard(Int(leader["cardID"]), Int(leader["level"], 1)),
				["result"] = new JsonObject { ["code"] = 0 },
			};
		}
		if (other == null) return new JsonObject { ["result"] = new JsonObject { ["code"] = 3001 } };
		return new JsonObject
		{
			["user"] = new JsonObject { ["userID"] = userID, ["name"] = other["name"]?.DeepClone(), ["level"] = Int(other["level"], 1) },
			["card"] = ShownCard(Int(other["cardID"]), Int(other["cardLevel"], 1)),
			["result"] = new JsonObject { ["code"] = 0 },
		};
	}

	JsonObject FriendRequest(int toUserID)
	{
		if (toUserID == Me || Row("player", toUserID) == null) return Error(3002, "no such player");
		if (Friends.Any(f => Int(f["userID"]) == toUserID)
			|| Rows("friendRequest").Any(r => Int(r["userID"]) == toUserID || Int(r["requestUserID"]) == toUserID))
			return Error(3003, "already friends or requested");
		if (Friends.Count >= Int(Player["friendSlot"])) return Error(3004, "friend list full");
		int id = Rows("friendRequest").Select(r => Int(r["friendRequestID"])).DefaultIfEmpty(0).Max() + 1;
		Table("friendRequest").Add(new JsonObject { ["friendRequestID"] = id, ["userID"] = Me, ["requestUserID"] = toUserID });
		return WithSync(Done(), "friendRequest");
	}

	/// <summary>A request to the player accepted (the sender becomes a friend) or rejected; either way it goes.</summary>
	JsonObject FriendAnswer(int friendRequestID, bool accept)
	{
		JsonObject request = Rows("friendRequest").FirstOrDefault(r => Int(r["friendRequestID"]) == friendRequestID && Int(r["requestUserID"]) == Me);
		if (request == null) return Error(3002, "no such request");
		if (accept)
		{
			if (Friends.Count >= Int(Player["friendSlot"])) return Error(3004, "friend list full");
			int from = Int(request["userID"]);
			JsonObject sender = Row("player", from);
			JsonObject friend = Rows("friend").FirstOrDefault(f => Int(f["userID"]) == from);
			if (friend == null)
			{
				friend = new JsonObject
				{
					["friendID"] = Rows("friend").Select(f => Int(f["friendID"])).DefaultIfEmpty(0).Max() + 1,
					["userID"] = from, ["teamID"] = 1, ["name"] = sender?["name"]?.DeepClone(), ["rank"] = Int(sender?["level"], 1),
					["lastLoginDate"] = sender?["lastLoginDate"]?.DeepClone(), ["buffCount"] = 0, ["beBuffCount"] = 0,
					["card"] = ShownCard(Int(sender?["cardID"]), Int(sender?["cardLevel"], 1)),
				};
				Table("friend").Add(friend);
			}
			friend["isFriend"] = true;
		}
		Table("friendRequest").Remove(request);
		return accept ? WithSync(Done(), "friendRequest", "friend") : WithSync(Done(), "friendRequest");
	}

	JsonObject FriendCancel(int friendRequestID)
	{
		JsonObject request = Rows("friendRequest").FirstOrDefault(r => Int(r["friendRequestID"]) == friendRequestID && Int(r["userID"]) == Me);
		if (request == null) return Error(3002, "no such request");
		Table("friendRequest").Remove(request);
		return WithSync(Done(), "friendRequest");
	}

	JsonObject FriendDelete(int friendUserID)
	{
		JsonObject friend = Friends.FirstOrDefault(f => Int(f["userID"]) == friendUserID);
		if (friend == null) return Error(3002, "no such friend");
		Table("friend").Remove(friend);
		return WithSync(Done(), "friend");
	}

	/// <summary>The player supports a friend (a buff): the friend's buff count goes up.</summary>
	JsonObject FriendBuff(int friendUserID)
	{
		JsonObject friend = Friends.FirstOrDefault(f => Int(f["userID"]) == friendUserID);
		if (friend == null) return Error(3002, "no such friend");
		friend["buffCount"] = Int(friend["buffCount"]) + 1;
		return WithSync(Done(), "friend");
	}

	/// <summary>The player likes these players: each one's likes go up (none if one of them is unknown).</summary>
	JsonObject FriendLike(JsonObject body)
	{
		List<JsonObject> liked = (body["userIDs"]?.AsArray() ?? new JsonArray()).Select(id => Row("player", Int(id))).ToList();
		if (liked.Count == 0 || liked.Contains(null)) return Error(3002, "no such player");
		foreach (JsonObject player in liked) player["like"] = Int(player["like"]) + 1;
		return Done();
	}

	/// <summary>
	/// Asks for help on one of the player's own missions that may be helped (or stops asking), or helps another
	/// player's mission that asks for it and has no helper yet (or stops helping it).
	/// </summary>
	JsonObject MissionHelp(int userMissionID, bool own, bool on)
	{
		JsonObject mission = Row("userMission", userMissionID);
		if (mission == null || (Int(mission["userID"]) == Me) != own) return Error(3002, "no such mission");
		bool asking = (bool?)mission["askHelp"] == true;
		if (own)
		{
			if ((bool?)mission["completed"] == true || (bool?)mission["canHelp"] != true || asking == on) return Error(3003, on ? "cannot ask help" : "not asking help");
			mission["askHelp"] = on;
			if (!on) mission["helpUserID"] = 0;
		}
		else
		{
			int helper = Int(mission["helpUserID"]);
			if (on ? !asking || helper != 0 : helper != Me) return Error(3003, on ? "cannot help" : "not helping");
			mission["helpUserID"] = on ? Me : 0;
		}
		return WithSync(Done(), "userMission");
	}

	JsonObject StageRank { get { return Rows("stageRank").FirstOrDefault(); } }

	/// <summary>A leaderboard row: the player's or another's (their card as they show it).</summary>
	JsonObject RankRow(JsonObject row, int rank)
	{
		int userID = Int(row["userID"]);
		JsonObject card = userID == Me ? FriendSearch(Me)["card"]?.AsObject() : ShownCard(Int(row["cardID"]), Int(row["cardLevel"], 1));
		return new JsonObject { ["userID"] = userID, ["name"] = row["name"]?.DeepClone(), ["point"] = Int(row["point"]), ["rank"] = rank, ["card"] = card?.DeepClone() };
	}

	/// <summary>
	/// The ranking event: the leaderboard (the other players and the player, by points), the friends' one, the player's
	/// record with its rank, the score and rank rewards; the rewards the player has reached are marked earned.
	/// </summary>
	JsonObject RankSync()
	{
		JsonObject ranking = StageRank;
		if (ranking == null) return new JsonObject { ["ranking"] = new JsonObject() };
		int rankID = Int(ranking["stageRankID"]);
		JsonObject mine = Rows("userStageRank").First(r => Int(r["stageRankID"]) == rankID);
		var board = Rows("rankBoard").Where(r => Int(r["stageRankID"]) == rankID).Append(new JsonObject { ["userID"] = Me, ["name"] = user["name"]?.DeepClone(), ["point"] = Int(mine["point"]) })
			.OrderByDescending(r => Int(r["point"])).ToList();
		var friendIDs = Friends.Select(f => Int(f["userID"])).Append(Me).ToList();
		var friendBoard = board.Where(r => friendIDs.Contains(Int(r["userID"]))).ToList();
		mine["rank"] = board.FindIndex(r => Int(r["userID"]) == Me) + 1;
		mine["friendRank"] = friendBoard.FindIndex(r => Int(r["userID"]) == Me) + 1;
		mine["friendPoint"] = friendBoard.Sum(r => Int(r["point"]));
		mine["worldPoint"] = board.Sum(r => Int(r["point"]));

		var rewards = Rows("stageRankReward").Where(r => Int(r["stageRankID"]) == rankID).ToList();
		foreach (JsonObject reward in rewards)
		{
			int type = Int(reward["type"]);
			int points = type == 3 ? Int(mine["friendPoint"]) : type == 4 ? Int(mine["worldPoint"]) : Int(mine["point"]);
			bool earned = type == 1 ? Int(mine["rank"]) >= Int(reward["rankFrom"]) && Int(mine["rank"]) <= Int(reward["rankTo"]) : points >= Int(reward["totalPoint"]);
			if (earned && Row("userStageRankReward", Int(reward["stageRankRewardID"])) == null)
				Table("userStageRankReward").Add(new JsonObject { ["stageRankRewardID"] = Int(reward["stageRankRewardID"]), ["collected"] = false });
		}
		Func<JsonObject, JsonObject> prize = r => new JsonObject
		{
			["totalPoint"] = Int(r["totalPoint"]), ["rankFrom"] = Int(r["rankFrom"]), ["rankTo"] = Int(r["rankTo"]),
			["luckyDigit"] = Int(r["luckyDigit"], -1), ["reward"] = r["reward"]?.DeepClone(),
		};
		var answer = new JsonObject
		{
			["ranking"] = new JsonObject
			{
				["stageID"] = Int(ranking["stageID"]),
				["description"] = ranking["description"]?.DeepClone(),
				["endDate"] = ranking["endDate"]?.DeepClone(),
				["userRank"] = RankRow(board.First(r => Int(r["userID"]) == Me), Int(mine["rank"])),
				["rank"] = new JsonArray(board.Select((r, i) => (JsonNode)RankRow(r, i + 1)).ToArray()),
				["friendRank"] = new JsonArray(friendBoard.Select((r, i) => (JsonNode)RankRow(r, i + 1)).ToArray()),
				["pointReward"] = new JsonArray(rewards.Where(r => Int(r["type"]) == 2).Select(r => (JsonNode)prize(r)).ToArray()),
				["rankReward"] = new JsonArray(rewards.Where(r => Int(r["type"]) == 1).Select(r => (JsonNode)prize(r)).ToArray()),
			},
		};
		return WithSync(answer, "userStageRank", "userStageRankReward");
	}

	/// <summary>Collects the earned and not yet collected ranking rewards that match: each is given to the player as a reward row is (currencies, heroes, equipment).</summary>
	JsonObject RankCollect(Func<JsonObject, bool> which)
	{
		var chosen = Rows("stageRankReward").Where(which).ToList();
		if (chosen.Count == 0) return Error(3002, "no such reward");
		var earned = chosen.Select(r => Row("userStageRankReward", Int(r["stageRankRewardID"]))).ToList();
		var collecting = chosen.Where((r, i) => earned[i] != null && (bool?)earned[i]["collected"] != true).ToList();
		if (collecting.Count == 0) return Error(3003, earned.Any(e => e != null) ? "already collected" : "not earned");
		var result = new JsonObject { ["code"] = 0, ["money"] = 0, ["diamond"] = 0, ["cards"] = new JsonArray(), ["equipments"] = new JsonArray() };
		var changed = new HashSet<string> { "userStageRankReward", "user" };
		foreach (JsonObject reward in collecting)
		{
			Row("userStageRankReward", Int(reward["stageRankRewardID"]))["collected"] = true;
			foreach (JsonNode item in reward["reward"]?.AsArray() ?? new JsonArray())
				GiveInto(result, changed, Int(item["rewardType"]), Int(item["value"]), RewardLevel(item.AsObject()));
		}
		return WithSync(new JsonObject { ["result"] = result }, changed.ToArray());
	}
}
