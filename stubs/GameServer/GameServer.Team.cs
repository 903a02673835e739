// Teams and stage entry: the player's five teams (team formation and leader), the partner's hero a stage is played
// with (friend sync, which lists the partners, is the social area's), and the explorers sent to the chapters
// (explorer start and end).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	const int TeamCount = 5, TeamSize = 4, EquipSlots = 2;

	partial void AddTeamActions()
	{
		// the player has five teams, in their order: a team the seed leaves out starts empty
		var teams = Table("team").Select(t => t.DeepClone()).ToList();
		for (int id = 1; id <= TeamCount; id++)
			if (!teams.Any(t => Int(t["teamId"]) == id)) teams.Add(new JsonObject { ["teamId"] = id, ["heroes"] = new JsonArray() });
		Table("team").Clear();
		foreach (JsonNode t in teams.OrderBy(t => Int(t["teamId"]))) Table("team").Add(t);

		actions["team formation"] = Formation;
		actions["team leader"] = Leader;
		actions["explorer start"] = ExplorerStart;
		actions["explorer end"] = ExplorerEnd;
	}

	/// <summary>The team table as the player gets it: each member as the bag holds the hero (its equipment too), with its card's skills.</summary>
	JsonArray TeamRows()
	{
		var rows = new JsonArray();
		foreach (JsonNode team in Table("team"))
		{
			var row = (JsonObject)team.DeepClone();
			var heroes = new JsonArray();
			foreach (JsonNode member in team["heroes"].AsArray())
			{
				JsonObject bag = Row("bag", Int(member["bagID"]));
				if (bag == null) continue;
				var hero = (JsonObject)bag.DeepClone();
				hero["skills"] = new JsonArray(Table("skill").Where(s => Int(s["cardID"]) == Int(bag["cardID"])).Select(s => s.DeepClone()).ToArray());
				heroes.Add(hero);
			}
			row["heroes"] = heroes;
			rows.Add(row);
		}
		return rows;
	}

	/// <summary>
	/// Saves the teams: each team's heroes (bag ids, the leader first) and the equipment each wears (equipment bag ids,
	/// two at most; a hero of several teams wears the list of the team that changed it). A hero must be in the bag and once in a team, four at most; an equipment in the equipment bag and on
	/// one hero of a team; a changed team may cost no more than the player's cost limit. Error 3010 otherwise.
	/// </summary>
	JsonObject Formation(JsonObject body)
	{
		JsonArray sent = body["teams"]?.AsArray();
		if (sent == null || sent.Count == 0) return Error(3010, "no teams");
		var worn = new Dictionary<int, JsonArray>();
		foreach (JsonNode team in sent)
		{
			JsonObject row = Row("team", Int(team["teamID"]));
			if (row == null) return Error(3010, "no such team " + Int(team["teamID"]));
			List<int> bagIDs = (team["heroes"]?.AsArray() ?? new JsonArray()).Select(h => Int(h)).Where(id => id > 0).ToList();
			JsonArray equips = team["equips"]?.AsArray() ?? new JsonArray();
			if (bagIDs.Count > TeamSize || bagIDs.Distinct().Count() != bagIDs.Count) return Error(3010, "a team holds four different heroes at most");
			if (bagIDs.Any(id => Row("bag", id) == null)) return Error(3010, "no such hero");
			bool changed = !bagIDs.SequenceEqual(row["heroes"].AsArray().Select(h => Int(h["bagID"])));
			if (changed && bagIDs.Sum(id => Int(Row("bag", id)["cost"])) > Int(Player["cost"])) return Error(3010, "the team costs more than " + Int(Player["cost"]));
			var inTeam = new HashSet<int>();
			for (int i = 0; i < bagIDs.Count; i++)
			{
				List<int> equipBagIDs = (i < equips.Count ? equips[i]?.AsArray() ?? new JsonArray() : new JsonArray()).Select(e => Int(e)).Where(id => id > 0).ToList();
				if (equipBagIDs.Count > EquipSlots || equipBagIDs.Any(id => Row("equipBag", id) == null || !inTeam.Add(id)))
					return Error(3010, "an equipment of the bag on one hero of the team, two a hero at most");
				// a hero in several teams: the list of the team that changed what it wears (the others send the old one)
				bool same = equipBagIDs.SequenceEqual((Row("bag", bagIDs[i])["equipment"]?.AsArray() ?? new JsonArray()).Select(e => Int(e["equipBagID"])));
				if (!same || !worn.ContainsKey(bagIDs[i])) worn[bagIDs[i]] = new JsonArray(equipBagIDs.Select(id => Row("equipBag", id).DeepClone()).ToArray());
			}
		}
		foreach (JsonNode team in sent)
		{
			JsonObject row = Row("team", Int(team["teamID"]));
			row["heroes"] = new JsonArray(team["heroes"].AsArray().Select(h => Int(h)).Where(id => id > 0)
				.Select(id => (JsonNode)new JsonObject { ["bagID"] = id, ["cardID"] = Int(Row("bag", id)["cardID"]) }).ToArray());
		}
		var members = new HashSet<int>(Table("team").SelectMany(t => t["heroes"].AsArray().Select(h => Int(h["bagID"]))));
		foreach (JsonObject bag in Table("bag").Select(b => b.AsObject()))
		{
			bag["hasTeam"] = members.Contains(Int(bag["bagID"]));
			if (worn.TryGetValue(Int(bag["bagID"]), out JsonArray equipment)) bag["equipment"] = equipment;
		}
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 1 } }, "team", "bag");
	}

	/// <summary>The team whose leader the player lends to the other players (a team with a leader; error 3010 otherwise).</summary>
	JsonObject Leader(JsonObject body)
	{
		JsonObject team = Row("team", Int(body["teamID"]));
		if (team == null || team["heroes"].AsArray().Count == 0) return Error(3010, "no such team with a leader");
		Player["teamID"] = Int(team["teamId"]);
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 1 } }, "user");
	}

	/// <summary>The hero a partner lends for a play (its card at the partner's level, with its skills), as the stage's answer carries it.</summary>
	JsonObject StageFriend(int partnerUserID, int heroCount)
	{
		JsonObject friend = Table("friend").Select(f => f.AsObject()).FirstOrDefault(f => Int(f["userID"]) == partnerUserID);
		if (friend == null) return null;
		JsonObject hero = LentCard(friend);
		hero["skill"] = CardSkills(Int(hero["cardID"]));
		hero["stageHeroID"] = heroCount + 1;
		hero["heroNo"] = TeamSize;
		hero["x"] = 6 + 4 * (heroCount % 4); // as a member of the team would stand (a fifth below the first)
		hero["y"] = 4 - 2 * (heroCount / 4);
		hero["userID"] = partnerUserID;
		hero["isFriend"] = (bool)friend["isFriend"] ? 1 : 0;
		hero["card"] = new JsonArray(new JsonObject { ["teamID"] = Int(friend["teamID"]) });
		return hero;
	}

	/// <summary>
	/// Sends an explorer to a chapter of the player's: today's free explorer, else a ticket (error 3011 without one);
	/// it comes back after the config's explorerPeriod (seconds). Error 3010 for no such chapter or one explored already.
	/// </summary>
	JsonObject ExplorerStart(JsonObject body)
	{
		int chapterID = Int(body["chapterID"]);
		if (Row("chapter", chapterID) == null || Row("userExplorer", chapterID) != null) return Error(3010, "no chapter to explore");
		if (Player["freeExplorer"] != null && (bool)Player["freeExplorer"]) Player["freeExplorer"] = false;
		else if (Int(Player["explorerKey"]) > 0) Player["explorerKey"] = Int(Player["explorerKey"]) - 1;
		else return Error(3011, "no explorer ticket");
		int period = int.Parse((string)Table("config").FirstOrDefault(c => (string)c["name"] == "explorerPeriod")?["value"] ?? "0");
		Table("userExplorer").Add(new JsonObject { ["chapterID"] = chapterID, ["endDate"] = DateTime.Now.AddSeconds(period).ToString("yyyy-MM-dd HH:mm:ss") });
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 1 } }, "userExplorer", "user");
	}

	/// <summary>
	/// Brings back the explorer of a chapter (0: every one whose time is up) with what it found: the chapter's explorer
	/// items that its stars (normal and hard) unlock. One back early costs a diamond an hour left (error 3012 without
	/// them); error 3010 for no explorer there.
	/// </summary>
	JsonObject ExplorerEnd(JsonObject body)
	{
		int chapterID = Int(body["chapterID"]);
		DateTime now = DateTime.Now;
		List<JsonObject> back = Table("userExplorer").Select(e => e.AsObject())
			.Where(e => chapterID == 0 ? DateTime.Parse((string)e["endDate"]) <= now : Int(e["chapterID"]) == chapterID).ToList();
		if (back.Count == 0) return Error(3010, "no explorer to bring back");
		int diamonds = back.Sum(e => Math.Max(0, (int)Math.Ceiling((DateTime.Parse((string)e["endDate"]) - now).TotalHours)));
		if (diamonds > Int(Player["diamond"])) return Error(3012, "not enough diamonds");
		Player["diamond"] = Int(Player["diamond"]) - diamonds;

		var cards = new JsonArray();
		var equipments = new JsonArray();
		int money = 0;
		foreach (JsonObject explorer in back)
		{
			JsonObject chapter = Row("chapter", Int(explorer["chapterID"]));
			int stars = Stars(Int(chapter["chapterID"])) + Stars(Int(chapter["hardModeID"]));
			foreach (JsonNode item in Table("explorerItem").Where(i => Int(i["chapterID"]) == Int(chapter["chapterID"]) && Int(i["rating"]) <= stars))
			{
				string param = (string)item["param"];
				int level = Math.Max(1, string.IsNullOrEmpty(param) ? 1 : Int(JsonNode.Parse(param)["level"]));
				int type = Int(item["type"]), value = Int(item["value"]);
				if (type == RewardHero && Row("card", value) == null) continue;
				JsonObject given = GiveReward(type, value, level);
				if (type == RewardHero) cards.Add(given.DeepClone());
				else if (type == RewardEquipment) equipments.Add(given.DeepClone());
				else if (type == RewardCoins) money += value;
			}
			Table("userExplorer").Remove(explorer);
		}
		var result = new JsonObject { ["code"] = 1, ["money"] = money, ["cards"] = cards, ["equipments"] = equipments };
		return WithSync(new JsonObject { ["result"] = result }, "userExplorer", "bag", "equipBag", "user");
	}

	/// <summary>The stars the player has won in a chapter's stages.</summary>
	int Stars(int chapterID)
	{
		return Table("stage").Where(s => Int(s["chapterID"]) == chapterID).Sum(s => Int(s["rating"]));
	}
}
