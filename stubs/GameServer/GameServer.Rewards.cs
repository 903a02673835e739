// The game server stand-in's rewards and messages: the gift box (gift get, getAll), achievements (ach collect,
// collectAll), the daily gift (dailyGift open), the login rewards (loginReward recheck), bonus codes (acc redeem),
// the auto rewards of a stage's first clear (on stage result) and the player's messages (message read, remove, send).
// A reward is a row of the reward table (type, value, param); what it gives goes into the player's row of the user
// table (money, diamond...), the hero bag or the equipment bag, and the answer's result lists it in the shape
// MatchResultReturnServerData reads (money, diamond, cards, equipments...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	// Stage.RewardType
	const int RewardCoins = 1, RewardExp = 2, RewardDiamond = 5, RewardPal = 7;

	partial void AddRewardActions()
	{
		actions["gift get"] = body => CollectGifts(Table("gift").Where(g => Int(g["giftID"]) == Int(body["giftID"])).ToList());
		actions["gift getAll"] = body => CollectGifts(Table("gift").ToList());
		actions["ach collect"] = body => CollectAchievements(Table("achievement").Where(a => Int(a["achievementID"]) == Int(body["achievementID"])).ToList(), true);
		actions["ach collectAll"] = body => CollectAchievements(Table("achievement").ToList(), false);
		actions["dailyGift open"] = OpenDailyGift;
		actions["loginReward recheck"] = RecheckLoginReward;
		actions["acc redeem"] = Redeem;
		actions["message read"] = ReadMessages;
		actions["message remove"] = RemoveMessage;
		actions["message send"] = SendMessage;
		Func<JsonObject, JsonObject> stageResult = actions["stage result"];
		actions["stage result"] = body => WithAutoRewards(body, stageResult);
	}

	static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }

	static List<int> Ids(JsonNode list) { return list?.AsArray().Select(n => Int(n)).ToList() ?? new List<int>(); }

	/// <summary>The gifts given (an expired one counts as gone): their rewards, and they leave the gift box.</summary>
	JsonObject CollectGifts(List<JsonNode> gifts)
	{
		gifts = gifts.Where(g => DateTime.TryParse((string)g["expire"], out DateTime expire) && expire > DateTime.Now).ToList();
		if (gifts.Count == 0) return Error(3002, "no such gift");
		JsonObject answer = GiveRewards(gifts.Select(g => Int(g["rewardID"])).ToList());
		if (answer["error"] != null) return answer;
		foreach (JsonNode gift in gifts) Table("gift").Remove(gift);
		return WithSync(answer, "gift");
	}

	/// <summary>
	/// The achievements done and not collected yet among these: their rewards, and they are collected. One asked by
	/// its id (single) that is not done or already collected is refused.
	/// </summary>
	JsonObject CollectAchievements(List<JsonNode> achievements, bool single)
	{
		if (single && achievements.Count == 0) return Error(3002, "no such achievement");
		achievements = achievements.Where(a => (bool?)a["completed"] == true && (bool?)a["collected"] != true).ToList();
		if (achievements.Count == 0) return Error(3000, single ? "not done or already collected" : "nothing to collect");
		JsonObject answer = GiveRewards(achievements.SelectMany(a => Ids(a["rewardIDs"])).ToList());
		if (answer["error"] != null) return answer;
		foreach (JsonNode achievement in achievements) achievement["collected"] = true;
		return WithSync(answer, "achievement");
	}

	/// <summary>The daily gift's rewards, once a day.</summary>
	JsonObject OpenDailyGift(JsonObject body)
	{
		JsonNode gift = Table("dailyGift").FirstOrDefault();
		if (gift == null) return Error(3002, "no daily gift");
		if ((string)gift["openDate"] == Today) return Error(3000, "the daily gift is already open today");
		JsonObject answer = GiveRewards(Ids(gift["rewardIDs"]));
		if (answer["error"] == null) gift["openDate"] = Today;
		return WithSync(answer, "dailyGift");
	}

	/// <summary>
	/// The login reward of a day of the calendar (loginReward), once each, one day after another and one a day: the
	/// day after the last one the player got (userLoginReward), if that was not today.
	/// </summary>
	JsonObject RecheckLoginReward(JsonObject body)
	{
		int day = Int(body["day"]);
		JsonNode reward = Table("loginReward").FirstOrDefault(r => Int(r["day"]) == day);
		JsonArray got = Table("userLoginReward");
		if (reward == null) return Error(3002, "no login reward that day");
		if (got.Any(r => Int(r["day"]) == day)) return Error(3000, "that day's login reward is already given");
		if (day != got.Count + 1 || got.Any(r => (string)r["date"] == Today)) return Error(3002, "that day's login reward is not due");
		JsonObject answer = GiveRewards(Ids(reward["rewardIDs"]));
		if (answer["error"] != null) return answer;
		got.Add(new JsonObject { ["day"] = day, ["date"] = Today });
		return WithSync(answer, "userLoginReward");
	}

	/// <summary>A bonus code's rewards (codes are not told apart by case): an unknown one is refused (3001), a used one (3000), and one of a type the player has already used (3004).</summary>
	JsonObject Redeem(JsonObject body)
	{
		string code = ((string)body["code"] ?? "").Trim();
		JsonNode coupon = Table("coupon").FirstOrDefault(c => string.Equals((string)c["code"], code, StringComparison.OrdinalIgnoreCase));
		if (coupon == null) return Error(3001, "no such code");
		if ((bool?)coupon["used"] == true) return Error(3000, "the code is used");
		if (Table("coupon").Any(c => (bool?)c["used"] == true && Int(c["type"]) == Int(coupon["type"]))) return Error(3004, "a code of that type is used");
		JsonObject answer = GiveRewards(Ids(coupon["rewardIDs"]));
		if (answer["error"] == null) coupon["used"] = true;
		return answer;
	}

	/// <summary>The stage result; the first clear of a stage also gives its auto rewards, listed in the result (autoRewards: name, rewardIDs).</summary>
	JsonObject WithAutoRewards(JsonObject body, Func<JsonObject, JsonObject> stageResult)
	{
		JsonObject stage = playing == null ? null : Row("stage", Int(playing["stageID"]));
		bool cleared = stage != null && Int(stage["rating"]) > 0;
		JsonObject answer = stageResult(body);
		if (stage == null || cleared || Int(stage["rating"]) == 0 || !(answer["result"] is JsonObject result)) return answer;
		var autoRewards = new JsonArray();
		foreach (JsonNode auto in Table("autoReward").Where(a => Int(a["stageID"]) == Int(stage["stageID"])))
		{
			JsonObject given = GiveRewards(Ids(auto["rewardIDs"]));
			if (given["error"] != null) continue;
			autoRewards.Add(new JsonObject { ["name"] = auto["name"]?.DeepClone(), ["rewardIDs"] = auto["rewardIDs"].DeepClone() });
			WithSync(answer, ((JsonObject)given["sync"]).Select(t => t.Key).ToArray());
		}
		result["autoRewards"] = autoRewards;
		return answer;
	}

	/// <summary>Messages to the player marked read; an id that is not one of them is refused.</summary>
	JsonObject ReadMessages(JsonObject body)
	{
		List<int> ids = Ids(body["messageIDs"]);
		List<JsonNode> messages = Table("message").Where(m => ids.Contains(Int(m["messageID"])) && Int(m["toUserID"]) == Int(user["userID"])).ToList();
		if (ids.Count == 0 || messages.Count != ids.Distinct().Count()) return Error(3002, "no such message");
		foreach (JsonNode message in messages) message["read"] = true;
		return WithRows(new JsonObject { ["result"] = new JsonObject { ["read"] = messages.Count } }, "message", "update", messages);
	}

	/// <summary>A message of the player's (to or from them) removed.</summary>
	JsonObject RemoveMessage(JsonObject body)
	{
		int me = Int(user["userID"]);
		JsonNode message = Table("message").FirstOrDefault(m => Int(m["messageID"]) == Int(body["messageID"]) && (Int(m["toUserID"]) == me || Int(m["fromUserID"]) == me));
		if (message == null) return Error(3002, "no such message");
		Table("message").Remove(message);
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["messageID"] = Int(message["messageID"]) } }, "message");
	}

	/// <summary>A message to a friend (a player of the friend list who is a friend), of 1 to 200 characters.</summary>
	JsonObject SendMessage(JsonObject body)
	{
		int to = Int(body["toUserID"]);
		string text = ((string)body["message"] ?? "").Trim();
		if (!Table("friend").Any(f => Int(f["userID"]) == to && (bool?)f["isFriend"] == true)) return Error(3002, "not a friend");
		if (text.Length == 0 || text.Length > 200) return Error(3003, "a message is 1 to 200 characters");
		int id = Table("message").Select(m => Int(m["messageID"])).DefaultIfEmpty(0).Max() + 1;
		Table("message").Add(new JsonObject
		{
			["messageID"] = id, ["fromUserID"] = Int(user["userID"]), ["toUserID"] = to, ["message"] = text, ["read"] = false,
			["sendDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
		});
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["messageID"] = id } }, "message");
	}

	/// <summary>
	/// The rewards of these reward rows given to the player: currencies into the player's row, a hero into the bag, an
	/// equipment into the equipment bag; refused (3004) as a whole when the heroes or equipments would not fit in the
	/// bag. The answer: its result (what was given) and the changed tables in its sync block.
	/// </summary>
	JsonObject GiveRewards(List<int> rewardIDs)
	{
		List<JsonObject> rewards = rewardIDs.Select(id => Row("reward", id)).Where(r => r != null).ToList();
		JsonObject player = Player;
		if (Table("bag").Count + rewards.Count(r => Int(r["type"]) == RewardHero) > Int(player["heroSlot"])
			|| Table("equipBag").Count + rewards.Count(r => Int(r["type"]) == RewardEquipment) > Int(player["equipSlot"]))
			return Error(3004, "the bag is full");

		var result = new JsonObject { ["money"] = 0, ["diamond"] = 0, ["exp"] = 0, ["palGain"] = 0, ["cards"] = new JsonArray(), ["equipments"] = new JsonArray() };
		var changed = new HashSet<string> { "user" };
		foreach (JsonObject reward in rewards)
			GiveInto(result, changed, Int(reward["type"]), Int(reward["value"]), RewardLevel(reward));
		return WithSync(new JsonObject { ["result"] = result }, changed.ToArray());
	}

	/// <summary>
	/// Gives one reward (Stage.RewardType, value, level) and writes it into an answer's result: a currency added to its
	/// field, a hero or an equipment listed in its cards or equipments (and its bag among the changed tables).
	/// </summary>
	void GiveInto(JsonObject result, HashSet<string> changed, int type, int value, int level)
	{
		if (type == RewardHero && Row("card", value) == null) return;
		GiveReward(type, value, level);
		switch (type)
		{
			case RewardCoins: Add(result, "money", value); break;
			case RewardDiamond: Add(result, "diamond", value); break;
			case RewardExp: Add(result, "exp", value); break;
			case RewardPal: Add(result, "palGain", value); break;
			case RewardHero:
				result["cards"].AsArray().Add(new JsonObject { ["cardID"] = value, ["level"] = level });
				changed.Add("bag");
				break;
			case RewardEquipment:
				result["equipments"].AsArray().Add(new JsonObject { ["equipmentID"] = value, ["level"] = level });
				changed.Add("equipBag");
				break;
		}
	}

	static void Add(JsonObject row, string field, int value) { row[field] = Int(row[field]) + value; }

	/// <summary>The level a hero or equipment reward comes at (its param's level; else 1).</summary>
	static int RewardLevel(JsonObject reward)
	{
		string param = (string)reward["param"];
		return string.IsNullOrEmpty(param) ? 1 : Math.Max(1, Int(JsonNode.Parse(param)?["level"], 1));
	}
}
