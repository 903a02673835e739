// The equipment actions of the game server stand-in: favourite, sell and upgrade (fusing pieces of the bag into the
// next level). The bag is the equipBag table; the catalogue (equipment) holds a row for each level of an equipment,
// equipmentUpgrade the coins an upgrade costs (by the level it reaches); the coins are the player's money.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	// the server's own error codes of these actions (the client shows them in its error popup)
	public const int NotAllowed = 3000, NoSuchEquipment = 3002, NotEnoughCoins = 3005;

	partial void AddEquipActions()
	{
		actions["equip favourite"] = EquipFavourite;
		actions["equip sell"] = EquipSell;
		actions["equip upgrade"] = EquipUpgrade;
	}

	static List<int> Ints(JsonNode list)
	{
		return (list?.AsArray() ?? new JsonArray()).Select(n => Int(n)).ToList();
	}

	/// <summary>The hero of the bag that wears this piece of equipment (null: none).</summary>
	JsonObject Wearer(int equipBagID)
	{
		return Table("bag").Select(r => r.AsObject()).FirstOrDefault(h => h["equipment"] is JsonArray worn && worn.Any(e => Int(e?["equipBagID"]) == equipBagID));
	}

	static bool IsFavourite(JsonObject equip) { return (bool?)equip["favourite"] == true; }

	/// <summary>The list is the bag's favourite pieces: each piece of the bag is a favourite exactly when listed.</summary>
	JsonObject EquipFavourite(JsonObject body)
	{
		List<int> favourites = Ints(body["list"]);
		if (favourites.Any(id => Row("equipBag", id) == null)) return Error(NoSuchEquipment, "no such equipment");
		foreach (JsonObject equip in Table("equipBag").Select(r => r.AsObject()))
			equip["favourite"] = favourites.Contains(Int(equip["equipBagID"]));
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["code"] = 0 } }, "equipBag");
	}

	/// <summary>Sells the listed pieces for their sell prices; a worn or favourite piece is not sold (nor the others with it).</summary>
	JsonObject EquipSell(JsonObject body)
	{
		List<int> ids = Ints(body["list"]).Distinct().ToList();
		List<JsonObject> sold = ids.Select(id => Row("equipBag", id)).ToList();
		if (sold.Count == 0 || sold.Any(e => e == null)) return Error(NoSuchEquipment, "no such equipment");
		if (sold.Any(e => IsFavourite(e) || Wearer(Int(e["equipBagID"])) != null)) return Error(NotAllowed, "a worn or favourite equipment is not sold");
		int moneyGain = sold.Sum(e => Int(e["sellPrice"]));
		JsonObject player = Player;
		player["money"] = Int(player["money"]) + moneyGain;
		Table("equipBag").RemoveAll(r => ids.Contains(Int(r["equipBagID"])));
		JsonObject answer = new JsonObject { ["result"] = new JsonObject { ["code"] = 0, ["moneyGain"] = moneyGain } };
		return WithRows(WithRows(answer, "equipBag", "delete", sold), "user", "update", new[] { player });
	}

	/// <summary>
	/// Each entry of the upgrade list fuses pieces of the bag into its target (equipBagID): a piece of the same
	/// equipment at the same level, not a favourite, goes (a hero wearing it takes it off) and the target
	/// reaches the next level, with that level's values from the catalogue, for the coins the upgrade costs. All or none.
	/// </summary>
	JsonObject EquipUpgrade(JsonObject body)
	{
		var levels = new Dictionary<int, int>();
		var gone = new List<int>();
		var steps = new List<(JsonObject target, JsonObject next)>();
		int cost = 0;
		foreach (JsonObject entry in (body["upgradeList"]?.AsArray() ?? new JsonArray()).Select(n => n.AsObject()))
		{
			JsonObject target = Row("equipBag", Int(entry["equipBagID"]));
			if (target == null || gone.Contains(Int(target["equipBagID"]))) return Error(NoSuchEquipment, "no such equipment");
			int id = Int(target["equipBagID"]), equipmentID = Int(target["equipmentID"]);
			if (!levels.ContainsKey(id)) levels[id] = Int(target["level"]);
			foreach (int usedID in (entry["list"]?.AsArray() ?? new JsonArray()).Select(n => Int(n?["equipBagID"])))
			{
				JsonObject used = Row("equipBag", usedID);
				if (used == null || usedID == id || gone.Contains(usedID)) return Error(NoSuchEquipment, "no such equipment");
				int usedLevel = levels.TryGetValue(usedID, out int raised) ? raised : Int(used["level"]);
				if (Int(used["equipmentID"]) != equipmentID || usedLevel != levels[id])
					return Error(NotAllowed, "not the same equipment at the same level");
				if (IsFavourite(used)) return Error(NotAllowed, "a favourite equipment is not fused");
				JsonObject next = Table("equipment").Select(r => r.AsObject()).FirstOrDefault(r => Int(r["equipmentID"]) == equipmentID && Int(r["level"]) == levels[id] + 1);
				JsonObject price = Table("equipmentUpgrade").Select(r => r.AsObject()).FirstOrDefault(r => Int(r["equipmentID"]) == equipmentID && Int(r["level"]) == levels[id] + 1);
				if (levels[id] >= Int(target["maxLevel"]) || next == null || price == null) return Error(NotAllowed, "the equipment is at its highest level");
				gone.Add(usedID);
				levels[id]++;
				cost += Int(price["money"]);
				steps.Add((target, next));
			}
		}
		if (steps.Count == 0) return Error(NoSuchEquipment, "nothing to upgrade");
		JsonObject player = Player;
		if (Int(player["money"]) < cost) return Error(NotEnoughCoins, "not enough coins");

		player["money"] = Int(player["money"]) - cost;
		int fromLevel = Int(steps[steps.Count - 1].target["level"]);
		foreach ((JsonObject target, JsonObject next) in steps)
		{
			foreach (var field in next.Where(f => f.Key != "equipmentID"))
				target[field.Key] = field.Value?.DeepClone();
		}
		bool unequipped = false;
		foreach (int usedID in gone)
		{
			JsonObject wearer = Wearer(usedID);
			if (wearer != null)
			{
				wearer["equipment"].AsArray().Remove(wearer["equipment"].AsArray().First(e => Int(e?["equipBagID"]) == usedID));
				unequipped = true;
			}
		}
		Table("equipBag").RemoveAll(r => gone.Contains(Int(r["equipBagID"])));
		var result = new JsonObject { ["code"] = 0, ["fromLevel"] = fromLevel, ["toLevel"] = Int(steps[steps.Count - 1].target["level"]) };
		return WithSync(new JsonObject { ["result"] = result }, unequipped ? new[] { "equipBag", "user", "bag" } : new[] { "equipBag", "user" });
	}
}
