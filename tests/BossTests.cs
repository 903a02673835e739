using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The bosses of the seed's chapter 1900 (one stage a boss class, with the monsters it works with), fought by team 4
/// (Aqua Knight, water, at (6, 4); Flame Archer, fire, at (10, 4); the bosses are light: no element advantage).
/// </summary>
public class BossTests : PlayerTest
{
	readonly GameServer server = new GameServer();
	readonly List<string> failures = new List<string>();

	public BossTests()
	{
		server.Start();
		ServerConnection.serverAddress = server.Address;
		Application.logMessageReceived += OnLog;
		PlayerPrefs.SetString("isSpeedUp", "True"); // the player's speed-up setting: the battle at twice the speed
	}

	void OnLog(string text, string stack, LogType type)
	{
		if (type == LogType.Exception) failures.Add(text + "\n" + stack);
	}

	public override void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		server.Dispose();
		base.Dispose();
	}

	/// <summary>The stage, fought by team 4.</summary>
	internal static TempSceneController Start(int stageID)
	{
		return BattleTests.StartStage(stageID, 4);
	}

	/// <summary>
	/// The hero whose turn it is is flicked a little toward the wall behind the team, and the monsters' turn that
	/// follows runs; returns what each hero of the team lost in the monsters' turn.
	/// </summary>
	internal static int[] MonsterTurn(TempSceneController battle)
	{
		BattleTests.WaitHeroTurn(battle);
		Heros hero = battle.heroesList[(int)battle.currentHeroID];
		BattleTests.Flick(battle, hero.transform.position, hero.transform.position + new Vector3(0, -0.3f, 0));
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERLOOP || BattleTests.Ended(battle));
		float[] hp = Team(battle).Select(h => (float)h.hP).ToArray();
		BattleTests.WaitHeroTurn(battle);
		return Team(battle).Select((h, i) => (int)(hp[i] - h.hP)).ToArray();
	}

	internal static List<Heros> Team(TempSceneController battle)
	{
		return battle.heroesList.Where(h => h != null).ToList();
	}

	/// <summary>
	/// A boss skill's hit: the boss's attack times the skill's factor, with the elements, squared over five times the
	/// hero's defence (unless the skill ignores it), halved for most skills.
	/// </summary>
	static int SkillHit(Monster boss, Heros hero, float factor, bool halved = true, float times = 1)
	{
		float damage = Nature.ElementEffectDamage(boss, hero, boss.attack * factor);
		damage = damage * damage / (5 * hero.defence);
		return (int)((halved ? damage * 0.5f : damage) * times);
	}

	[Fact]
	public void BossChargesItsSkillThenStrikesTheHeroesInItsRange()
	{
		// stage 1900: Boss_Circle (skillDamage 3, skillRemain 1, aoeRange 6) at (8, 7), near both heroes
		TempSceneController battle = Start(1900);
		Boss_Circle boss = battle.monstersList.OfType<Boss_Circle>().Single();

		// the first monsters' turn: it charges its skill, a circle under itself, and aims at the heroes in it
		Assert.Equal(new[] { 0, 0 }, MonsterTurn(battle));
		Assert.True(boss.skillInCharge);
		Heros knight = Team(battle)[0], archer = Team(battle)[1];
		Assert.True(knight.lockStatus); // the only hero on the field yet (the archer comes on at its first turn)

		// the next one: the skill bursts on both heroes, three times the boss's attack
		Assert.Equal(new[] { SkillHit(boss, knight, 3), SkillHit(boss, archer, 3) }, MonsterTurn(battle));
		Assert.False(boss.skillInCharge);
		Assert.False(knight.lockStatus);
		Assert.Empty(failures);
	}

	/// <summary>The bosses whose skill strikes heroes: in the given monsters' turn, each hero loses the skill's hits.</summary>
	[Theory]
	[InlineData(1901, "Boss_Closely", 1, 3f, "1", "")] // the closest of attackCount (1) heroes, every turn (skillRemain 1)
	[InlineData(1902, "Boss_FullScreen", 1, 3f, "1", "1")] // every hero
	[InlineData(1903, "Boss_Island11", 1, 1f, "1,1,1", "1,1,1")] // min (3) circles at random, each as wide as the field
	[InlineData(1904, "Boss_Island13", 1, 1f, "1", "1")] // the heroes within aoeRange2, every turn
	[InlineData(1907, "Boss_Island17", 1, 1f, "1", "1")] // every hero, when the heroes dealt it less than skillHp
	[InlineData(1909, "Boss_UnderHeroClosely", 1, 3f, "1", "")] // a circle under the closest hero, charged the turn before
	[InlineData(1910, "Boss_UnderHeroRandom", 3, 3f, "1", "1")] // circles under two heroes at random
	[InlineData(1911, "BugDragon", 1, 10f, "1", "1")] // ten times its attack within aoeRange2, not halved
	[InlineData(1915, "FireFairy", 1, 1f, "1", "1")] // a fan of 45 degrees aimed at the closest hero
	[InlineData(1916, "GiantBubble", 1, 1f, "1", "1")] // the bubble within aoeRange2 bursts
	[InlineData(1918, "Isabella", 2, 1f, "", "1")] // every other turn, a fan at the closest hero (the knight was knocked away)
	[InlineData(1919, "KillerBee", 1, 1f, "1,2", "")] // two bees (mix): the second one's sting on the same hero counts twice
	[InlineData(1920, "MoonMan", 1, 1f, "1", "1")] // a fan of 60 degrees, charged after its move
	[InlineData(1923, "PumpkinGirl", 0, 1f, "1", "")] // a circle around itself after its move
	[InlineData(1925, "Ryder", 1, 1f, "1", "1")] // as FireFairy
	public void SkillBossesStrikeTheHeroesByTheirSkillsFormula(int stageID, string bossClass, int turn, float factor, string knightHits, string archerHits)
	{
		TempSceneController battle = Start(stageID);
		List<Monster> bosses = battle.monstersList.Where(m => m.GetType().Name == bossClass).ToList();
		Assert.NotEmpty(bosses);
		int[] lost = null;
		for (int i = 0; i <= turn; i++) lost = MonsterTurn(battle);
		List<Heros> team = Team(battle);
		bool halved = bossClass != "BugDragon";
		// each hit is the skill's damage times its count (1, or more where the skill says so)
		Func<Heros, string, int> expected = (hero, hits) => hits.Split(',', StringSplitOptions.RemoveEmptyEntries)
			.Sum(times => SkillHit(bosses[0], hero, factor, halved, int.Parse(times)));
		Assert.Equal(new[] { expected(team[0], knightHits), expected(team[1], archerHits) }, lost);
		Assert.Empty(failures);
	}
}
