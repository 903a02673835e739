// The shop, gacha and in-app purchase actions of the game server stand-in: shop sync, buy, refresh, mysteryBag
// and exchange, gacha draw, iap list and purchase. Prices are taken from the player's row of the user table in the
// item's currency; what is bought is given to that row or to the bags (bag, equipBag). Random draws (gacha, mystery
// bag) use Random, which a test may replace by a seeded one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	/// <summary>The draws of the gacha and the mystery bag (a test seeds it for known draws).</summary>
	public Random Random = new Random();

	// the server's own error codes of these actions (the client shows them in its error popup)
	public const int NotEnoughCurrency = 3101, SoldOut = 3102, HeroSlotsFull = 3103, EquipSlotsFull = 3104, NoSuchItem = 3105, RequirementNotMet = 3106, AlreadyOwned = 3007;

	/// <summary>How long a shop's stock lasts until it is refreshed by itself.</summary>
	static readonly TimeSpan ShopRefreshPeriod = TimeSpan.FromHours(6);

	partial void AddShopActions()
	{
		actions["shop sync"] = ShopSync;
		actions["shop buy"] = ShopBuy;
		actions["shop refresh"] = ShopRefresh;
		actions["shop mysteryBag"] = MysteryBag;
		actions["shop exchange"] = ShopExchange;
		actions["gacha draw"] = GachaDraw;
		actions["iap list"] = body => WithSync(new JsonObject { ["result"] = new JsonObject() }, "iap");
		actions["iap purchase"] = IapPurchase;
	}


	/// <summary>The shops and their items; a shop whose refresh time has passed is restocked first.</summary>
	JsonObject ShopSync(JsonObject body)
	{
		foreach (JsonObject shop in Table("shop").Select(r => r.AsObject()))
		{
			string next = (string)shop["refreshDate"];
			if (next != null && DateTime.Parse(next) <= DateTime.Now) Restock(shop);
		}
		return WithSync(new JsonObject { ["result"] = new JsonObject() }, "shop", "shopItem");
	}

	void Restock(JsonObject shop)
	{
		foreach (JsonObject item in Table("shopItem").Select(r => r.AsObject()).Where(r => Int(r["shopID"]) == Int(shop["shopID"])))
			item["hasStock"] = true;
		shop["refreshDate"] = DateTime.Now.Add(ShopRefreshPeriod).ToString("yyyy-MM-dd HH:mm:ss");
	}

	/// <summary>
	/// Buys an item of a shop: its price (amount) in its currency is taken from the player and its reward given. An item
	/// of the store or the special shop is sold out once bought, until the shop is refreshed.
	/// </summary>
	JsonObject ShopBuy(JsonObject body)
	{
		JsonObject item = Row("shopItem", Int(body["shopItemID"]));
		if (item == null || Int(item["shopID"]) != Int(body["shopID"])) return Error(NoSuchItem, "no such shop item");
		JsonObject shop = Row("shop", Int(item["shopID"]));
		if (item["hasStock"] != null && !(bool)item["hasStock"]) return Error(SoldOut, "sold out");
		JsonObject refusal = RefuseFullBag(Int(item["rewardType"]) == RewardHero ? 1 : 0, Int(item["rewardType"]) == RewardEquipment ? 1 : 0);
		if (refusal != null) return refusal;
		if (!Pay(Int(item["currency"]), Int(item["amount"]))) return Error(NotEnoughCurrency, "not enough currency");
		GiveReward(Int(item["rewardType"]), Int(item["value"]), Int(item["level"], 1));
		int type = Int(shop?["type"]);
		if (type == ShopNormal || type == ShopSpecial) item["hasStock"] = false;
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["shopItemID"] = Int(item["shopItemID"]) } }, "user", "shopItem", "bag", "equipBag");
	}

	/// <summary>Restocks a shop by hand, for its refresh price (the shop's amount in its currency).</summary>
	JsonObject ShopRefresh(JsonObject body)
	{
		JsonObject shop = Row("shop", Int(body["shopID"]));
		if (shop == null) return Error(NoSuchItem, "no such shop");
		if (!Pay(Int(shop["currency"]), Int(shop["amount"]))) return Error(NotEnoughCurrency, "not enough currency");
		Restock(shop);
		return WithSync(new JsonObject { ["result"] = new JsonObject() }, "user", "shop", "shopItem");
	}

	/// <summary>Opens a mystery bag for one ticket: a hero and an equipment drawn from the bag's items by their weights.</summary>
	JsonObject MysteryBag(JsonObject body)
	{
		JsonObject player = Player;
		if (Int(player["mysteryBagTicket"]) <= 0) return Error(NotEnoughCurrency, "no mystery bag ticket");
		JsonObject refusal = RefuseFullBag(1, 1);
		if (refusal != null) return refusal;
		player["mysteryBagTicket"] = Int(player["mysteryBagTicket"]) - 1;
		var cards = new JsonArray();
		var equipments = new JsonArray();
		foreach (int type in new[] { RewardHero, RewardEquipment })
		{
			JsonObject drawn = Draw(Table("mysteryBagItem").Select(r => r.AsObject()).Where(r => Int(r["type"]) == type).ToList());
			if (drawn == null) continue;
			GiveReward(type, Int(drawn["value"]), Int(drawn["level"], 1));
			if (type == RewardHero) cards.Add(new JsonObject { ["cardID"] = Int(drawn["value"]), ["level"] = Int(drawn["level"], 1) });
			else equipments.Add(new JsonObject { ["equipmentID"] = Int(drawn["value"]), ["level"] = Int(drawn["level"], 1) });
		}
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["cards"] = cards, ["equipments"] = equipments } }, "user", "bag", "equipBag");
	}

	/// <summary>
	/// Trades for an exchange: the given heroes (bag IDs) and equipments (equipBag IDs) must be the required ones, free to
	/// give (no team, not favourite), as many as required; the other requirements are paid; the reward is given and a
	/// limited exchange has one trade less.
	/// </summary>
	JsonObject ShopExchange(JsonObject body)
	{
		JsonObject exchange = Row("exchange", Int(body["exchangeID"]));
		if (exchange == null) return Error(NoSuchItem, "no such exchange");
		if (Int(exchange["stock"], -1) == 0 || DateTime.Parse((string)exchange["endDate"]) <= DateTime.Now) return Error(SoldOut, "exchange over");
		List<int> heroIDs = (body["heroes"]?.AsArray() ?? new JsonArray()).Select(n => Int(n)).ToList();
		List<int> equipIDs = (body["equips"]?.AsArray() ?? new JsonArray()).Select(n => Int(n)).ToList();
		List<JsonObject> heroes = heroIDs.Select(id => Row("bag", id)).ToList();
		List<JsonObject> equips = equipIDs.Select(id => Row("equipBag", id)).ToList();
		if (heroes.Any(h => h == null || h["hasTeam"] != null && (bool)h["hasTeam"] || h["favourite"] != null && (bool)h["favourite"])
			|| equips.Any(e => e == null || e["favourite"] != null && (bool)e["favourite"]))
			return Error(RequirementNotMet, "not free to give");
		var payments = new List<(int currency, int amount)>();
		foreach (JsonObject requirement in exchange["requirements"].AsArray().Select(r => r.AsObject()))
		{
			long[] values = requirement["values"].AsArray().Select(v => v.GetValue<long>()).ToArray();
			int assetType = Int(requirement["type"]);
			if (assetType == AssetHero || assetType == AssetEquip)
			{
				List<JsonObject> given = assetType == AssetHero ? heroes : equips;
				string key = assetType == AssetHero ? "cardID" : "equipmentID";
				if (given.Count(g => Int(g[key]) == values[0]) < values[2]) return Error(RequirementNotMet, "requirement not met");
			}
			else payments.Add((AssetCurrency(assetType), (int)values[0]));
		}
		JsonObject player = Player;
		if (payments.Any(p => Int(player[CurrencyColumn(p.currency)]) < p.amount)) return Error(NotEnoughCurrency, "not enough currency");
		long[] reward = exchange["reward"]["values"].AsArray().Select(v => v.GetValue<long>()).ToArray();
		int rewardType = Int(exchange["reward"]["type"]);
		JsonObject refusal = RefuseFullBag(rewardType == AssetHero ? (int)reward[2] - heroes.Count : 0, rewardType == AssetEquip ? (int)reward[2] - equips.Count : 0);
		if (refusal != null) return refusal;

		foreach ((int currency, int amount) in payments) Pay(currency, amount);
		Table("bag").RemoveAll(r => heroIDs.Contains(Int(r["bagID"])));
		Table("equipBag").RemoveAll(r => equipIDs.Contains(Int(r["equipBagID"])));
		if (rewardType == AssetHero || rewardType == AssetEquip)
			for (int i = 0; i < reward[2]; i++) GiveReward(rewardType == AssetHero ? RewardHero : RewardEquipment, (int)reward[0], (int)Math.Max(1, reward[1]));
		else player[CurrencyColumn(AssetCurrency(rewardType))] = Int(player[CurrencyColumn(AssetCurrency(rewardType))]) + (int)reward[0];
		if (Int(exchange["stock"], -1) > 0) exchange["stock"] = Int(exchange["stock"]) - 1;
		return WithSync(new JsonObject { ["result"] = new JsonObject() }, "user", "bag", "equipBag", "exchange");
	}

	/// <summary>
	/// Draws amount heroes of a kind of draw (gachaCategory), each from the kind's pool (gachaPool) by its weight, for the
	/// kind's price per draw in its currency. The heroes go into the bag; a hero is new when the bag had no hero of its card.
	/// </summary>
	JsonObject GachaDraw(JsonObject body)
	{
		JsonObject category = Row("gachaCategory", Int(body["drawCatID"]));
		int amount = Int(body["amount"]);
		if (category == null || amount < 1 || amount > 10) return Error(NoSuchItem, "no such draw");
		List<JsonObject> pool = Table("gachaPool").Select(r => r.AsObject()).Where(r => Int(r["drawCatID"]) == Int(category["drawCatID"])).ToList();
		if (pool.Count == 0) return Error(NoSuchItem, "empty pool");
		JsonObject refusal = RefuseFullBag(amount, 0);
		if (refusal != null) return refusal;
		if (!Pay(Int(category["currency"]), Int(category["amount"]) * amount)) return Error(NotEnoughCurrency, "not enough currency");
		var drawn = new JsonArray();
		var heroes = new List<JsonNode>();
		for (int i = 0; i < amount; i++)
		{
			int cardID = Int(Draw(pool)["cardID"]);
			bool isNew = !Table("bag").Any(r => Int(r["cardID"]) == cardID);
			heroes.Add(GiveReward(RewardHero, cardID, 1));
			drawn.Add(new JsonObject { ["heroInfo"] = heroes[i].DeepClone(), ["isNew"] = isNew });
		}
		JsonObject answer = new JsonObject { ["result"] = new JsonObject { ["gacha"] = drawn } };
		return WithRows(WithRows(answer, "bag", "insert", heroes), "user", "update", new[] { Player });
	}

	/// <summary>
	/// Delivers a paid purchase of a product of the iap table: its diamonds go to the player, and it is recorded. The starter
	/// kit is sold once: bought again, the store's purchase is answered as already owned (3007, the client consumes it).
	/// </summary>
	JsonObject IapPurchase(JsonObject body)
	{
		JsonObject product = Table("iap").Select(r => r.AsObject()).FirstOrDefault(r => (string)r["productID"] == (string)body["productID"]);
		if (product == null) return Error(NoSuchItem, "no such product");
		if (!tables.ContainsKey("iapRecord")) tables["iapRecord"] = new JsonObject { ["key"] = "iapRecordID", ["data"] = new JsonArray() };
		JsonArray records = Table("iapRecord");
		if (product["starterKit"] != null && (bool)product["starterKit"] && records.Any(r => Int(r["iapPackageID"]) == Int(product["iapPackageID"])))
			return Error(AlreadyOwned, "the starter kit is sold once");
		JsonObject player = Player;
		player["diamond"] = Int(player["diamond"]) + Int(product["diamond"]);
		records.Add(new JsonObject
		{
			["iapRecordID"] = records.Count + 1, ["iapPackageID"] = Int(product["iapPackageID"]), ["type"] = Int(product["type"]),
			["name"] = product["name"]?.DeepClone(), ["platform"] = "android", ["diamond"] = Int(product["diamond"]), ["creditDate"] = Now(),
		});
		return WithSync(new JsonObject { ["result"] = new JsonObject { ["diamond"] = Int(product["diamond"]) } }, "user", "iapRecord");
	}

	// Stage.RewardType, ShopData.ShopType and UserAsset.Type values the actions read
	const int ShopNormal = 0, ShopSpecial = 5, AssetHero = 5, AssetEquip = 6;

	/// <summary>A row drawn from these by their weights (a missing weight counts 1).</summary>
	JsonObject Draw(List<JsonObject> rows)
	{
		int total = rows.Sum(r => Int(r["weight"], 1));
		if (total <= 0) return null;
		int pick = Random.Next(total);
		foreach (JsonObject row in rows)
		{
			pick -= Int(row["weight"], 1);
			if (pick < 0) return row;
		}
		return null;
	}

	/// <summary>The refusal when this many more heroes or equipments do not fit the player's slots (null: they fit).</summary>
	JsonObject RefuseFullBag(int heroes, int equips)
	{
		JsonObject player = Player;
		if (heroes > 0 && Table("bag").Count + heroes > Int(player["heroSlot"])) return Error(HeroSlotsFull, "hero slots full");
		if (equips > 0 && Table("equipBag").Count + equips > Int(player["equipSlot"])) return Error(EquipSlotsFull, "equipment slots full");
		return null;
	}

	/// <summary>The user table's column of a currency (UserDefine.CurrencyType).</summary>
	static string CurrencyColumn(int currency)
	{
		switch (currency)
		{
			case 1: return "money";
			case 2: return "friendPoint";
			case 3: return "diamond";
			case 4: return "candy";
			case 7: return "explorerKey";
			case 8: return "mysteryBagTicket";
			default: return null;
		}
	}

	/// <summary>The currency (UserDefine.CurrencyType) of a user asset type that is a currency.</summary>
	static int AssetCurrency(int assetType)
	{
		switch (assetType)
		{
			case 2: return 1;   // COIN
			case 3: return 3;   // DIAMOND
			case 4: return 4;   // CANDY
			case 10: return 7;  // EXPLORER_TICKET
			default: return 0;
		}
	}

	/// <summary>Takes the price from the player; false (and nothing taken) when the player has less.</summary>
	bool Pay(int currency, int amount)
	{
		string column = CurrencyColumn(currency);
		if (column == null) return amount <= 0;
		JsonObject player = Player;
		if (Int(player[column]) < amount) return false;
		player[column] = Int(player[column]) - amount;
		return true;
	}
}
