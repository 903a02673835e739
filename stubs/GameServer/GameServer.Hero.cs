// The game server stand-in's hero actions: favourites, power up (progression), evolution and sell. They change the
// player's bag and money as the action says, by the rules the client shows, taken from the card, card experience and
// evolution tables: the experience a hero feeds (half as much again to a hero of its element), the power up's price
// (the target's level x 100 a hero fed), the evolution's materials and coins, the sell price.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	/// <summary>A hero the action may not use: not in the bag, listed twice, the target itself, or (given up) in a team, favourite or locked.</summary>
	public const int HeroRefused = 3101;
	/// <summary>The player's coins do not pay the action.</summary>
	public const int NotEnoughMoney = 3102;
	/// <summary>The hero does not evolve, is below the level its evolution needs, or the materials are not the evolution's.</summary>
	public const int EvolutionNotReady = 3103;

	partial void AddHeroActions()
	{
		actions["hero favourite"] = Favourite;
		actions["hero progression"] = Progression;
		actions["hero evolution"] = Evolution;
		actions["hero sell"] = SellHeroes;
	}

	/// <summary>The list holds every favourite hero of the bag: the others are no longer favourite.</summary>
	JsonObject Favourite(JsonObject body)
	{
		List<JsonObject> favourites = ListedHeroes(body);
		if (favourites == null) return Error(HeroRefused, "no such hero in the bag");
		foreach (JsonObject hero in Table("bag").Select(r => r.AsObject()))
			hero["favourite"] = favourites.Contains(hero);
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 0 } }, "bag");
	}

	/// <summary>The listed heroes are fed to the target: they leave the bag, it gains their experience and the levels it reaches.</summary>
	JsonObject Progression(JsonObject body)
	{
		JsonObject target = Row("bag", Int(body["bagID"]));
		List<JsonObject> food = ListedHeroes(body);
		if (target == null || food == null || food.Count == 0 || food.Contains(target) || !food.All(CanGiveUp))
			return Error(HeroRefused, "a hero that cannot be fed");
		int price = Int(target["level"]) * 100 * food.Count;
		if (Int(Player["money"]) < price) return Error(NotEnoughMoney, "not enough coins");

		int fromLevel = Int(target["level"]);
		int gained = food.Sum(f => Int(f["element"]) == Int(target["element"]) ? (int)(FeedExp(f) * 1.5f) : FeedExp(f));
		int maxLevel = Int(target["maxLevel"]);
		int exp = Math.Min(Int(target["exp"]) + gained, HeroExp(target, maxLevel));
		int level = fromLevel;
		while (level < maxLevel && exp >= HeroExp(target, level + 1)) level++;
		target["exp"] = exp;
		SetLevel(target, Card(Int(target["cardID"])), level);

		Player["money"] = Int(Player["money"]) - price;
		foreach (JsonObject f in food) Table("bag").Remove(f);
		var result = new JsonObject { ["type"] = 0, ["fromLevel"] = fromLevel, ["toLevel"] = level };
		return WithSync(new JsonObject { ["result"] = result }, "bag", "team", "user");
	}

	/// <summary>
	/// A hero at the level its evolution needs becomes the evolution's card, at level 1, for the evolution's coins and
	/// material heroes (each of the listed heroes, one a material card).
	/// </summary>
	JsonObject Evolution(JsonObject body)
	{
		JsonObject hero = Row("bag", Int(body["bagID"]));
		List<JsonObject> materials = ListedHeroes(body);
		if (hero == null || materials == null || materials.Contains(hero) || !materials.All(CanGiveUp))
			return Error(HeroRefused, "a hero that cannot be used");
		JsonObject evolution = Table("evolution").Select(r => r.AsObject()).FirstOrDefault(r => Int(r["cardID"]) == Int(hero["cardID"]));
		List<int> needed = evolution?["requireCardIDs"]?.AsArray().Select(n => Int(n)).OrderBy(n => n).ToList();
		if (evolution == null || Int(hero["level"]) < Math.Max(Int(evolution["requireLevel"]), Int(hero["maxLevel"]))
			|| !needed.SequenceEqual(materials.Select(m => Int(m["cardID"])).OrderBy(n => n)))
			return Error(EvolutionNotReady, "the hero cannot evolve so");
		int price = Int(evolution["requireMoney"]);
		if (Int(Player["money"]) < price) return Error(NotEnoughMoney, "not enough coins");

		JsonObject card = Card(Int(evolution["targetCardID"]));
		foreach (string field in new[] { "cardID", "cardNo", "name", "description", "rarity", "cost", "element", "aoeType", "race", "size", "maxLevel", "skillLevel", "maxSkillLevel", "feedExp", "sellPrice", "param" })
			hero[field] = card[field]?.DeepClone();
		hero["exp"] = 0;
		hero["skills"] = new JsonArray(Table("skill").Where(s => Int(s["cardID"]) == Int(card["cardID"])).Select(s => s.DeepClone()).ToArray());
		SetLevel(hero, card, 1);

		Player["money"] = Int(Player["money"]) - price;
		foreach (JsonObject m in materials) Table("bag").Remove(m);
		JsonArray history = Table("userCardHistory");
		if (!history.Any(n => Int(n) == Int(card["cardID"]))) history.Add(Int(card["cardID"]));
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 0 } }, "bag", "team", "user", "userCardHistory");
	}

	/// <summary>The listed heroes leave the bag for their cards' sell price.</summary>
	JsonObject SellHeroes(JsonObject body)
	{
		List<JsonObject> sold = ListedHeroes(body);
		if (sold == null || sold.Count == 0 || !sold.All(CanGiveUp)) return Error(HeroRefused, "a hero that cannot be sold");
		int moneyGain = sold.Sum(h => Int(Card(Int(h["cardID"]))?["sellPrice"]));
		Player["money"] = Int(Player["money"]) + moneyGain;
		foreach (JsonObject h in sold) Table("bag").Remove(h);
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 0, ["moneyGain"] = moneyGain } }, "bag", "user");
	}

	/// <summary>The heroes of the request's list (bag IDs, or {bagID} objects) as the bag's rows; null if one is not in the bag or is listed twice.</summary>
	List<JsonObject> ListedHeroes(JsonObject body)
	{
		var heroes = new List<JsonObject>();
		foreach (JsonNode item in body["list"]?.AsArray() ?? new JsonArray())
		{
			JsonObject hero = Row("bag", item is JsonObject o ? Int(o["bagID"]) : Int(item));
			if (hero == null || heroes.Contains(hero)) return null;
			heroes.Add(hero);
		}
		return heroes;
	}

	/// <summary>Whether a hero may be given up (fed, sold, used up): not favourite, not locked, in no team.</summary>
	bool CanGiveUp(JsonObject hero)
	{
		int bagID = Int(hero["bagID"]);
		bool inTeam = (bool?)hero["hasTeam"] == true
			|| Table("team").Any(t => t["heroes"]?.AsArray().Any(h => Int(h?["bagID"]) == bagID) == true);
		return (bool?)hero["favourite"] != true && (bool?)hero["lock"] != true && !inTeam;
	}

	JsonObject Card(int cardID) { return Row("card", cardID); }

	int FeedExp(JsonObject hero) { return Int(Card(Int(hero["cardID"]))?["feedExp"]); }

	/// <summary>The total experience the hero's card needs for this level (the card experience table).</summary>
	int HeroExp(JsonObject hero, int level)
	{
		JsonNode row = Table("cardExp").FirstOrDefault(r => Int(r["cardID"]) == Int(hero["cardID"]) && Int(r["level"]) == level);
		return Int(row?["exp"]);
	}

	/// <summary>The hero at this level: its card's stats, a fortieth more for each level above the first.</summary>
	static void SetLevel(JsonObject hero, JsonObject card, int level)
	{
		hero["level"] = level;
		foreach (string stat in new[] { "hp", "atk", "def", "rcv" })
			hero[stat] = Int(card[stat]) * (39 + level) / 40;
	}
}
