using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's rules on the seed's stage 1801 ("Rule Field", chapter 1800) with team 3: Tide Warden (water, melee,
/// the leader), Ember Scout (fire, ranger), Grove Oracle (wood, mage), Dawn Blade (light, melee) and Dusk Ranger
/// (dark, ranger, in the partner's place); three monsters: a fire one that poisons whom it hits (6,11), a wood one
/// (14,11) and a weak water one that drops 50 coins (10,14).
/// </summary>
public class RulesTests : PlayerTest
{
	GameServer server;
	readonly string seedPath = Path.GetTempFileName();

	public override void Dispose()
	{
		server?.Dispose();
		File.Delete(seedPath);
		base.Dispose();
	}

	/// <summary>The stage started from the cover page with team 3, on the seed as it is or as changed here.</summary>
	TempSceneController Start(Action<JsonObject> change = null)
	{
		JsonObject seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json"))).AsObject();
		change?.Invoke(seed);
		File.WriteAllText(seedPath, seed.ToJsonString());
		server = new GameServer(seedPath);
		server.Start();
		ServerConnection.serverAddress = server.Address;
		TempSceneController battle = BattleTests.StartStage(1801, 3);
		BattleTests.WaitHeroTurn(battle);
		return battle;
	}

	static JsonObject Row(JsonObject seed, string table, string key, int id)
	{
		return seed["tables"][table]["data"].AsArray().Single(r => (int)r[key] == id).AsObject();
	}

	static Heros Hero(TempSceneController battle, int cardID)
	{
		return battle.heroesList.Single(h => h != null && h.characterID == cardID);
	}

	static Monster Monster(TempSceneController battle, int monsterID)
	{
		return battle.monstersList.Single(m => m.characterID == monsterID);
	}

	// ---- captain (leader) skills -------------------------------------------------------------------------------

	[Theory]
	// the seed: the leader's buffs water heroes (atk +20%, hp +10%); the partner's list buffs rangers (def +20%) and race 2 (rcv +30%)
	[InlineData(null, null, new[] { 1.2f, 1.1f, 1, 1 }, new[] { 1, 1, 1.2f, 1 }, new[] { 1, 1, 1, 1.3f }, new[] { 1, 1, 1, 1f }, new[] { 1, 1, 1.2f, 1f })]
	// a leader's type buff (rangers: atk +50%) and a partner's race buff (race 1: hp +40%, def +10%)
	[InlineData("{\"typeBuff\":{\"param1\":1,\"atk\":50}}", "{\"raceBuff\":{\"param1\":1,\"hp\":40,\"def\":10}}",
		new[] { 1, 1, 1, 1f }, new[] { 1.5f, 1, 1, 1 }, new[] { 1, 1, 1, 1f }, new[] { 1, 1.4f, 1.1f, 1 }, new[] { 1.5f, 1, 1, 1f })]
	public void LeaderAndPartnerSkillsBuffTheirHeroesFromTheStart(string leader, string partner, float[] warden, float[] scout, float[] oracle, float[] blade, float[] ranger)
	{
		TempSceneController battle = Start(seed =>
		{
			if (leader != null) Row(seed, "skill", "skillID", 1811)["param"] = leader;
			if (partner != null) Row(seed, "skill", "skillID", 1815)["param"] = partner;
		});
		// each hero's captain rises (atk, hp, def, rcv), and its stats are its card's times them
		var expected = new Dictionary<int, float[]> { [1801] = warden, [1802] = scout, [1803] = oracle, [1804] = blade, [1805] = ranger };
		foreach (var pair in expected)
		{
			Heros hero = Hero(battle, pair.Key);
			JsonObject card = Row(JsonNode.Parse(File.ReadAllText(seedPath)).AsObject(), "bag", "bagID", pair.Key);
			Assert.Equal(pair.Value, new[] { (float)hero.mCaptainAtk, (float)hero.mCaptainHP, (float)hero.mCaptainDef, (float)hero.mCaptainRec });
			Assert.Equal((int)card["hp"] * pair.Value[1], hero.maxHP, 2);
			Assert.Equal((int)card["def"] * pair.Value[2], hero.defence, 2);
			Assert.Equal((int)card["rcv"] * pair.Value[3], hero.recover, 2);
			if (hero.passiveList.Count == 0) Assert.Equal((int)card["atk"] * pair.Value[0], hero.attack, 2);
		}
	}
}
