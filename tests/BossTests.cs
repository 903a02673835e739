using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class BossTests : PlayerTest
{
	readonly GameServer server;
	readonly string seedPath = Path.GetTempFileName();

	/// <summary>The server's stage 2 holds Boss_Island16 (water) and a minion tagged "Boss_Island16" that guards it.</summary>
	public BossTests()
	{
		JsonObject seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "gameserver-seed.json"))).AsObject();
		JsonArray monsters = seed["tables"]["stageMonster"]["data"].AsArray();
		JsonObject boss = monsters.Single(m => (int)m["stageID"] == 2).AsObject();
		boss["prefab"] = "Boss_Island16";
		boss["hp"] = 5000;
		boss["atk"] = 10;
		boss["def"] = 40;
		boss["element"] = 1;
		JsonObject guard = (JsonObject)boss.DeepClone();
		guard["stageMonsterID"] = 5;
		guard["prefab"] = "Monster";
		guard["monsterParam"] = "{\"aoeRange\":8,\"AI\":0,\"FixCD\":true,\"Boss_Island16\":1}";
		guard["x"] = 14;
		monsters.Add(guard);
		File.WriteAllText(seedPath, seed.ToJsonString());
		server = new GameServer(seedPath);
		server.Start();
		ServerConnection.serverAddress = server.Address;
	}

	public override void Dispose()
	{
		server.Dispose();
		File.Delete(seedPath);
		base.Dispose();
	}

	[Fact]
	public void Island16BossTakesOneDamageWhileItsGuardLives()
	{
		// the boss prefab (AttackEffectController.GetBoss loads Prefabs/Boss/<prefab>)
		BattlePrefabs.BuildUnit<Boss_Island16, MonsterDisplayControl>(Resources.Load<GameObject>("Prefabs/Boss/Boss_Island16").transform);
		TempSceneController battle = BattleTests.StartStage(2);
		Heros sage = battle.heroesList[0]; // wood
		sage.statusCriFactor = -100;
		Boss_Island16 boss = battle.monstersList.OfType<Boss_Island16>().Single();
		Monster guard = battle.monstersList.Single(m => m != boss);
		Func<int> hit = () =>
		{
			float hp = boss.hP;
			sage.ReportDoDamageOn(boss, sage, 1, true);
			return (int)(hp - boss.hP);
		};

		Assert.Equal(1, hit());
		guard.DirectDamage(guard.maxHP);
		Assert.True(guard.isDie());
		float atk = sage.attack;
		Assert.Equal((int)(Mathf.Min(atk * atk / (5 * boss.defence), atk) * 1.5f), hit()); // wood beats water
	}
}
