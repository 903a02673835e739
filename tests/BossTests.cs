using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A battle of the hard world's chapter 1900: the server stand-in, the player's speed-up setting on (the battle at twice
/// the speed), the exceptions the game logs kept.
/// </summary>
public abstract class HardWorldTest : PlayerTest
{
	/// <summary>
	/// Exceptions logged during the test; each test asserts that the list is empty at its end.
	/// </summary>
	protected readonly List<string> failures = new List<string>();

	protected HardWorldTest()
	{
		Serve();
		// The handler is added here and removed in Dispose, so it never adds to the list of a
		// finished test.
		Application.logMessageReceived += OnLog;
		// The setting is written before any battle starts.
		PlayerPrefs.SetString("isSpeedUp", "True");
	}

	void OnLog(string text, string stack, LogType type)
	{
		// Only exceptions are kept; errors and warnings logged by the game are let through.
		if (type == LogType.Exception) failures.Add(text + "\n" + stack);
	}

	public override void Dispose()
	{
		// The handler is removed before the base class disposes.
		Application.logMessageReceived -= OnLog;
		base.Dispose();
	}
}

/// <summary>
/// The bosses of the seed's chapter 1900 (one stage a boss class, with the monsters it works with), fought by team 4
/// (Aqua Knight, water, at (6, 4); Flame Archer, fire, at (10, 4); the bosses are light: no element advantage).
/// </summary>
public class BossTests : HardWorldTest
{
	/// <summary>The stage (of chapter 1900, world 1), fought by team 4.</summary>
	internal static TempSceneController Start(int stageID)
	{
		// Team 4 in world 1, the hard world, reached through the night islands.
		return BattleTests.StartStage(stageID, 4, 1);
	}

	/// <summary>
	/// The hero whose turn it is is flicked a little toward the wall behind the team, and the monsters' turn that
	/// follows runs; returns what each hero of the team lost in the monsters' turn.
	/// </summary>
	internal static int[] MonsterTurn(TempSceneController battle, Action atMonstersTurn = null, Action afterMonstersTurn = null)
	{
		BattleTests.WaitHeroTurn(battle);
		Heros hero = battle.heroesList[(int)battle.currentHeroID];
		// A short flick of 0.3 straight down keeps the hero where the stage placed it.
		BattleTests.Flick(battle, hero.transform.position, hero.transform.position + new Vector3(0, -0.3f, 0));
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERLOOP || BattleTests.Ended(battle));
		// The hook runs before the HP is taken, so damage or healing done in it is not counted as
		// a loss.
		atMonstersTurn?.Invoke();
		float[] hp = Team(battle).Select(h => (float)h.hP).ToArray();
		BattleTests.StepUntil(() => battle.roundState != BattleProcess.RoundStates.MONSTERLOOP || BattleTests.Ended(battle));
		// This runs as soon as the monsters' turn is over, before the next hero's turn is awaited.
		afterMonstersTurn?.Invoke();
		BattleTests.WaitHeroTurn(battle);
		// A loss is positive for damage and negative for healing.
		return Team(battle).Select((h, i) => (int)(hp[i] - h.hP)).ToArray();
	}

	/// <summary>The team's own heroes (the partner's hero, the fifth, left out).</summary>
	internal static List<Heros> Team(TempSceneController battle)
	{
		// The null slots are dropped after Take(4), so the indexes follow the slot order.
		return battle.heroesList.Take(4).Where(h => h != null).ToList();
	}

	/// <summary>
	/// A boss skill's hit: the boss's attack times the skill's factor, with the elements, squared over five times the
	/// hero's defence (unless the skill ignores it), halved for most skills.
	/// </summary>
	static int SkillHit(Monster boss, Heros hero, float factor, bool halved = true, float times = 1)
	{
		// With attack 100, factor 3 and no element advantage: 300 squared = 90000, over 5 x 50
		// defence gives 360, halved 180. Unlike a normal attack there is no cap at the attack, and
		// times is applied before the int cast.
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
		// After the burst the charge is spent and the aim is released.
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
	[InlineData(1910, "Boss_UnderHeroRandom", 3, 3f, "1", "1")] // circles under attackCount (3) heroes at random: all three on the field, the partner's too
	[InlineData(1911, "BugDragon", 1, 10f, "1", "1")] // ten times its attack within aoeRange2, not halved
	[InlineData(1915, "FireFairy", 1, 1f, "1", "1")] // a fan of 45 degrees aimed at the closest hero
	[InlineData(1916, "GiantBubble", 1, 1f, "1", "1")] // the bubble within aoeRange2 bursts
	[InlineData(1919, "KillerBee", 1, 1f, "1,2", "")] // two bees (mix): the second one's sting on the same hero counts twice
	[InlineData(1919, "KillerBee", 3, 1f, "1,2", "")] // their next stings: the first one's again once, the targets of the round before not counted
	[InlineData(1920, "MoonMan", 1, 1f, "1", "1")] // a fan of 60 degrees, charged after its move
	[InlineData(1923, "PumpkinGirl", 0, 1f, "1", "")] // a circle around itself after its move
	[InlineData(1925, "Ryder", 1, 1f, "1", "1")] // as FireFairy
	public void SkillBossesStrikeTheHeroesByTheirSkillsFormula(int stageID, string bossClass, int turn, float factor, string knightHits, string archerHits)
	{
		TempSceneController battle = Start(stageID);
		List<Monster> bosses = battle.monstersList.Where(m => m.GetType().Name == bossClass).ToList();
		Assert.NotEmpty(bosses);
		int[] lost = null;
		// The loop runs turn + 1 monsters' turns, and only the losses of the last one are kept.
		for (int i = 0; i <= turn; i++) lost = MonsterTurn(battle);
		List<Heros> team = Team(battle);
		bool halved = bossClass != "BugDragon";
		// each hit is the skill's damage times its count (1, or more where the skill says so)
		Func<Heros, string, int> expected = (hero, hits) => hits.Split(',', StringSplitOptions.RemoveEmptyEntries)
			.Sum(times => SkillHit(bosses[0], hero, factor, halved, int.Parse(times)));
		Assert.Equal(new[] { expected(team[0], knightHits), expected(team[1], archerHits) }, lost);
		Assert.Empty(failures);
	}

	[Fact]
	public void RandomBossStrikesAttackCountHeroesAtRandom()
	{
		// stage 1908: Boss_Random, attackCount 3, skillDamage 3, every turn: three strikes, each on a hero at random
		TempSceneController battle = Start(1908);
		Monster boss = battle.monstersList.Single();
		MonsterTurn(battle);
		int[] lost = MonsterTurn(battle);
		List<Heros> team = Team(battle);
		// Integer division counts each hero's strikes; a SkillHit of 0 would throw
		// DivideByZeroException.
		int[] strikes = team.Select((h, i) => lost[i] / SkillHit(boss, h, 3)).ToArray();
		Assert.Equal(3, strikes.Sum());
		// The products are checked again, so a loss that is not a whole number of strikes fails
		// here.
		Assert.Equal(lost, team.Select((h, i) => strikes[i] * SkillHit(boss, h, 3)));
		Assert.Empty(failures);
	}

	/// <summary>Pandora and Isabella knock a hero they hit with their normal attack away.</summary>
	[Theory]
	[InlineData(1922)]
	[InlineData(1918)]
	public void KnockBackBossesPushTheHeroTheyHit(int stageID)
	{
		TempSceneController battle = Start(stageID);
		Heros knight = Team(battle)[0];
		Vector3 at = Vector3.zero;
		// The position is taken when the monsters' turn begins, before the hit moves the hero.
		int[] lost = MonsterTurn(battle, () => at = knight.transform.position);
		Assert.True(lost[0] > 0);
		Assert.True(Vector3.Distance(at, knight.transform.position) > 2, "knocked back from " + at + " to " + knight.transform.position);
		Assert.Empty(failures);
	}

	[Fact]
	public void IsabellaStrikesWithAFanEveryOtherTurn()
	{
		// stage 1918: Isabella (aoeRange2 12): a normal attack, then it charges a fan of 45 degrees at the closest hero,
		// which bursts the turn after on the heroes in it
		TempSceneController battle = Start(1918);
		Isabella boss = battle.monstersList.OfType<Isabella>().Single();
		MonsterTurn(battle);
		Assert.Equal(new[] { 0, 0 }, MonsterTurn(battle));
		Assert.True(boss.skillInCharge);
		int[] lost = MonsterTurn(battle);
		Assert.False(boss.skillInCharge);
		List<Heros> team = Team(battle);
		// Each hero loses either nothing or exactly one hit, since only the heroes inside the fan
		// are struck; the sum then proves at least one was.
		Assert.All(team.Select((h, i) => (lost[i], SkillHit(boss, h, 1))), l => Assert.Contains(l.Item1, new[] { 0, l.Item2 }));
		Assert.True(lost.Sum() > 0);
		Assert.Empty(failures);
	}

	/// <summary>
	/// Rafflesia (aoeRange 8) at (8, 8): it charges by powdering the heroes on the field (flower powder: their defence
	/// halved) and binding them; the turn after it pulls them halfway to it, with a tenth of its attack, then bites the
	/// heroes within its range with its attack. Boss_Island15, a Rafflesia, first gains its attack times atkFactor (1)
	/// and heals its recovery for each flower powder circle it stands in (two of the stage's three).
	/// </summary>
	[Theory]
	[InlineData(1924)]
	[InlineData(1905)]
	public void FlowerBossesPowderPullAndBiteTheHeroes(int stageID)
	{
		TempSceneController battle = Start(stageID);
		Rafflesia boss = battle.monstersList.OfType<Rafflesia>().Single();
		Heros knight = Team(battle)[0];
		float hp = 0;
		// The boss is hurt before its HP is taken, so its healing shows against a lower HP.
		MonsterTurn(battle, () => { boss.DirectDamage(1000); hp = boss.hP; });
		if (boss is Boss_Island15)
		{
			// Both checks are made right after the first monsters' turn, the powdering one.
			Assert.Equal(2 * boss.origAttack, (float)boss.attack);
			Assert.Equal(hp + 2 * boss.recover, (float)boss.hP);
		}
		Assert.True(knight.CheckContainStatus(CoinsStatus.status.FlowerPowder));
		Assert.True(knight.inAim);
		float distance = Vector3.Distance(knight.transform.position, boss.transform.position);
		int[] lost = MonsterTurn(battle);
		Heros archer = Team(battle)[1];
		// Neither the pull nor the bite is halved. The archer, out of reach of the pull, takes
		// only the bite.
		Assert.Equal(new[] { SkillHit(boss, knight, 0.1f, false) + SkillHit(boss, knight, 1, false), SkillHit(boss, archer, 1, false) }, lost);
		Assert.True(Vector3.Distance(knight.transform.position, boss.transform.position) < distance);
		Assert.False(knight.inAim);
		Assert.Empty(failures);
	}

	[Fact]
	public void Island16BossTakesOneDamageWhileItsGuardLivesAndRevivesIt()
	{
		// stage 1906: Boss_Island16 (fire, def 40) and a monster tagged Boss_Island16 that guards it
		TempSceneController battle = Start(1906);
		Boss_Island16 boss = battle.monstersList.OfType<Boss_Island16>().Single();
		Monster guard = battle.monstersList.Single(m => m != boss);
		Heros knight = Team(battle)[0];
		Func<int> hit = () =>
		{
			float hp = boss.hP;
			knight.ReportDoDamageOn(boss, knight, 1, true);
			return (int)(hp - boss.hP);
		};

		Assert.Equal(1, hit());
		// Damage equal to the guard's max HP kills it.
		guard.DirectDamage(guard.maxHP);
		Assert.True(guard.isDie());
		Assert.True(hit() > 1); // a hit as any other (its rules are the battle's)

		// at the end of the boss's turn the guard comes back where it stood
		MonsterTurn(battle);
		Assert.False(guard.isDie());
		Assert.Equal(1, hit());
		Assert.Empty(failures);
	}

	/// <summary>The bosses that help the other monsters (each stage: the boss and a monster beside it).</summary>
	[Theory]
	[InlineData(1912)] // Carlo: charges, then heals the monsters within aoeRange2 by five times its attack
	[InlineData(1914)] // Fairy_ProtectBoss: each turn it was not hit, heals every monster by healValue (0.1) of its max HP
	[InlineData(1926)] // Samantha: charges, then gives the monsters within aoeRange2 an attack up (+100%) for 3 turns
	[InlineData(1927)] // Vlad: charges, then has every monster attack (the monster beside it waits 5 turns)
	[InlineData(1913)] // Dictator: every turn, every other monster acts at once (the monster beside it waits 5 turns)
	[InlineData(1921)] // MoonWoman: a red moon (attack up in it), then a yellow one (monsters waiting in it heal)
	public void SupportBossesHelpTheOtherMonsters(int stageID)
	{
		TempSceneController battle = Start(stageID);
		Boss boss = battle.monstersList.OfType<Boss>().Single();
		Monster other = battle.monstersList.Single(m => m != boss);
		float hp = 0;
		// The HP is recorded after the damage, so the next assert sees only the healing.
		Action hurt = () => { other.DirectDamage(1000); boss.DirectDamage(1000); hp = other.hP; };
		switch (boss)
		{
			case Carlo carlo:
				MonsterTurn(battle);
				MonsterTurn(battle, hurt);
				Assert.Equal(hp + 5 * boss.attack, (float)other.hP);
				// The boss also heals itself by five times its attack.
				Assert.Equal(boss.maxHP - 1000 + 5 * boss.attack, (float)boss.hP);
				break;
			case Fairy_ProtectBoss fairy:
				MonsterTurn(battle, () => { other.DirectDamage(1000); hp = other.hP; });
				Assert.Equal(hp + other.maxHP * 0.1f, (float)other.hP);
				MonsterTurn(battle, hurt); // it was hit: no healing
				// A turn in which it was hit leaves the other monster's HP as it was after the
				// damage.
				Assert.Equal(hp, (float)other.hP);
				break;
			case Samantha samantha:
				float atk = other.attack;
				MonsterTurn(battle);
				MonsterTurn(battle);
				Assert.True(other.CheckContainStatus(CoinsStatus.status.AtkUp));
				// Attack up of +100% doubles the attack.
				Assert.Equal(2 * atk, (float)other.attack);
				break;
			case Vlad vlad:
				Assert.Equal(new[] { 0, 0 }, MonsterTurn(battle));
				Heros first = Team(battle)[0];
				MonsterTurn(battle);
				// the monster beside it hits the knight, out of its turn: the hit may land as the heroes' turn begins
				BattleTests.StepUntil(() => first.hP < first.maxHP);
				break;
			case Dictator dictator:
				Assert.True(MonsterTurn(battle)[0] > 0);
				break;
			case MoonWoman moonWoman:
				MonsterTurn(battle);
				Assert.True(moonWoman.atkMoon.showing);
				Assert.Equal(3 * boss.origAttack, (float)boss.attack); // it attacked in its red moon: twice its attack added
				MonsterTurn(battle, () => { other.DirectDamage(1000); hp = other.hP; });
				Assert.False(moonWoman.atkMoon.showing);
				Assert.True(moonWoman.healingMoon.showing);
				// Half of the recovery, truncated.
				Assert.Equal(hp + (int)(other.recover * 0.5f), (float)other.hP);
				break;
		}
		Assert.Empty(failures);
	}

	[Fact]
	public void IcePelletsPullsTheHeroesFreezesThoseItMeetsAndMeltsAfterThreeRounds()
	{
		// stage 1917: IcePellets (aoeRange 12, attack 100) at (8, 8): each turn it pulls the heroes in its circle to it;
		// a hero that meets it in the monsters' turn takes its attack (water) and is frozen; it dies after its fourth turn
		TempSceneController battle = Start(1917);
		IcePellets boss = battle.monstersList.OfType<IcePellets>().Single();
		Heros knight = Team(battle)[0];
		Vector3 at = Vector3.zero;
		bool frozen = false;
		int[] lost = MonsterTurn(battle, () => at = knight.transform.position, () => frozen = knight.CheckContainStatus(CoinsStatus.status.Frozen));
		Assert.True(Vector3.Distance(knight.transform.position, boss.transform.position) < Vector3.Distance(at, boss.transform.position));
		Assert.Equal(100, lost[0]);
		Assert.True(frozen);
		for (int turn = 1; turn < 4; turn++)
		{
			Assert.False(boss.isDie());
			MonsterTurn(battle);
		}
		Assert.True(boss.isDie());
		Assert.DoesNotContain(boss, battle.monstersList);
		Assert.Empty(failures);
	}

	/// <summary>A CommonBoss hit: its attack times the action's damage, with the elements, squared over five times the defence.</summary>
	static int Hit(Monster boss, Heros hero, float damage)
	{
		// Unlike SkillHit this is never halved and has no hit count.
		float d = Nature.ElementEffectDamage(boss, hero, boss.attack * damage);
		return (int)(d * d / (5 * hero.defence));
	}

	/// <summary>
	/// CommonBoss, the data-driven boss: each turn it runs every action of its list ("cB" of the stage's monster row)
	/// whose HP window holds its HP; each stage's boss (at (8, 12) unless said) has a family of actions.
	/// </summary>
	[Theory]
	[InlineData(1930)] // strikes: full screen (dmg 1), the closest hero (dmg 2), a hero at random (dmg 3)
	[InlineData(1931)] // charged strikes: a circle (dmg 1), under the closest hero (dmg 2), under one at random (dmg 3)
	[InlineData(1932)] // charged shapes aimed at a hero: a line (dmg 1), a fan of 60 degrees (dmg 2), a narrow cross (dmg 3)
	[InlineData(1933)] // at (8, 8): a charged circle at random (dmg 1, as wide as the field), a push (dmg 2), the closest hero (dmg 3)
	[InlineData(1934)] // above half its HP: attack down and marking on every hero, SP cleared, confusion, a skipped turn;
	                   // below: every hero's statuses cleared
	[InlineData(1935)] // its monsters: the laser to each, a revival (group 1), healing, attack up (+50%), a called monster
	[InlineData(1936)] // its defences: one damage while its group's monster lives, stun refused, a counting shield of two
	                   // hits, its attack up after a turn it lost less than a tenth of its HP
	[InlineData(1937)] // it moves to the closest hero, then attacks and knocks it back (dmg 2)
	[InlineData(1938)] // it swaps places with the farthest hero and strikes it (dmg 1)
	[InlineData(1939)] // it teleports beside the closest hero
	[InlineData(1940)] // it charges a rush at a hero, then rushes (dmg 1) and explodes at the end (a circle of 6, dmg 2)
	public void CommonBossRunsItsActionListByItsData(int stageID)
	{
		TempSceneController battle = Start(stageID);
		CommonBoss boss = battle.monstersList.OfType<CommonBoss>().Single();
		Heros knight = Team(battle)[0];
		Heros archer = battle.heroesList[1];
		int[] lost;
		switch (stageID)
		{
			case 1930:
				Assert.Equal(Hit(boss, knight, 1) + Hit(boss, knight, 2) + Hit(boss, knight, 3), MonsterTurn(battle)[0]);
				lost = MonsterTurn(battle);
				// each hero: the full screen hit, maybe the closest's, maybe the random one's; one of each
				var parts = Team(battle).Select((h, i) => (from c in new[] { 0, 1 } from r in new[] { 0, 1 }
					where Hit(boss, h, 1) + c * Hit(boss, h, 2) + r * Hit(boss, h, 3) == lost[i] select (c, r)).ToList()).ToList();
				Assert.All(parts, p => Assert.Single(p));
				Assert.Equal(1, parts.Sum(p => p[0].c));
				Assert.Equal(1, parts.Sum(p => p[0].r));
				break;
			case 1931:
			case 1932:
				Assert.Equal(new[] { 0, 0 }, MonsterTurn(battle)); // charging, the knight alone on the field
				Assert.Equal(new[] { Hit(boss, knight, 1) + Hit(boss, knight, 2) + Hit(boss, knight, 3), Hit(boss, archer, 1) + (stageID == 1932 ? Hit(boss, archer, 2) : 0) },
					MonsterTurn(battle));
				break;
			case 1933:
				float distance = Vector3.Distance(knight.transform.position, boss.transform.position);
				// the random circle charges, the push and the strike on the closest hit
				Assert.Equal(Hit(boss, knight, 2) + Hit(boss, knight, 3), MonsterTurn(battle)[0]);
				Assert.True(Vector3.Distance(knight.transform.position, boss.transform.position) > distance);
				Assert.True(MonsterTurn(battle).Sum() >= Hit(boss, knight, 1) + Hit(boss, archer, 1)); // the circle bursts on both
				break;
			case 1934:
				int sp = -1;
				// SP is filled during the monsters' turn and read right after it, so the clearing
				// shows.
				MonsterTurn(battle, () => knight.mSuperSkillControl.setSP(100), () => sp = knight.mSuperSkillControl.currentSP);
				Assert.True(knight.CheckContainStatus(CoinsStatus.status.AtkDown));
				Assert.True(knight.CheckContainStatus(CoinsStatus.status.Marking));
				Assert.True(knight.CheckContainStatus(CoinsStatus.status.Confusion));
				Assert.True(sp <= 40, "SP " + sp); // cleared from full: only the soul points of the two hits after it land
				// Losing 60% of its max HP takes the boss below half, into its other actions.
				MonsterTurn(battle, () => boss.DirectDamage(boss.maxHP * 0.6f));
				Assert.Empty(knight.statusList);
				break;
			case 1935:
				// The "BRM" parameter marks the monster that is revived.
				Monster revived = battle.monstersList.Single(m => m.paramData.ContainsKey("BRM"));
				Monster called = battle.conditionMonsterList.SelectMany(l => l).Single();
				float hp = 0, atk = revived.mRoundPassiveBuffAtk;
				float buffed = 0;
				MonsterTurn(battle, () => { revived.DirectDamage(1000); hp = revived.hP; }, () => buffed = revived.mRoundPassiveBuffAtk);
				Assert.Contains(called, battle.monstersList);
				Assert.True(called.gameObject.activeSelf);
				Assert.Equal(hp + boss.recover, (float)revived.hP);
				Assert.Equal(atk + 0.5f, buffed);
				List<Monster> order = battle.monstersList.ToList();
				MonsterTurn(battle, () => revived.DirectDamage(revived.maxHP));
				Assert.False(revived.isDie());
				// The revival keeps the monsters' order in the list.
				Assert.Equal(order, battle.monstersList);
				break;
			case 1936:
				Monster guard = battle.monstersList.Single(m => m != boss);
				Func<int> hit = () =>
				{
					float before = boss.hP;
					boss.Attacked(knight, 500); // a hit of 500 from the knight
					return (int)(before - boss.hP);
				};
				// Three hits of 500 while the guard lives.
				int[] hits = { hit(), hit(), hit() }; // its group's monster lives: one damage
				guard.DirectDamage(guard.maxHP);
				hits = hits.Concat(new[] { hit(), hit(), hit(), hit() }).ToArray();
				// The message lists the hits and the boss's state, to show which rule failed.
				Assert.True(hits.Take(3).All(h => h == 1) && hits[3] > 1, string.Join(",", hits) + " hp " + (float)boss.hP + " die " + boss.isDie() + " st " + string.Join(",", boss.statusList.Select(x => x.theStatus)) + " guard " + guard.isDie() + " def " + (float)boss.defence);
				// Stun is refused while attack down is taken; attack down is then removed so it
				// does not lower the attack measured next.
				boss.AddStatus(knight, CoinsStatus.status.Stunned, 2);
				Assert.False(boss.CheckContainStatus(CoinsStatus.status.Stunned));
				boss.AddStatus(knight, CoinsStatus.status.AtkDown, 2);
				Assert.True(boss.CheckContainStatus(CoinsStatus.status.AtkDown));
				boss.RemoveStatus(CoinsStatus.status.AtkDown);
				float bossAtk = boss.attack;
				MonsterTurn(battle);
				// 1.5 times the attack, compared to one decimal place.
				Assert.Equal(1.5f * bossAtk, (float)boss.attack, 1);
				break;
			case 1937:
				float far = Vector3.Distance(knight.transform.position, boss.transform.position);
				Vector3 at = knight.transform.position;
				Assert.True(MonsterTurn(battle)[0] > 0);
				Assert.True(Vector3.Distance(at, boss.transform.position) < far);
				Assert.True(Vector3.Distance(at, knight.transform.position) > 1);
				break;
			case 1938:
				Vector3 bossAt = boss.transform.position, knightAt = Vector3.zero;
				lost = MonsterTurn(battle, () => knightAt = knight.transform.position); // the knight alone on the field
				// Only x and y are compared, to one decimal place.
				Assert.Equal(bossAt.x, knight.transform.position.x, 1);
				Assert.Equal(bossAt.y, knight.transform.position.y, 1);
				Assert.Equal(knightAt.x, boss.transform.position.x, 1);
				Assert.Equal(knightAt.y, boss.transform.position.y, 1);
				Assert.Equal(Hit(boss, knight, 1), lost[0]);
				break;
			case 1939:
				Vector3 start = boss.transform.position;
				MonsterTurn(battle);
				Assert.True(Vector3.Distance(knight.transform.position, boss.transform.position) < 4);
				Assert.True(Vector3.Distance(start, boss.transform.position) > 5);
				break;
			case 1940:
				Assert.Equal(new[] { 0, 0 }, MonsterTurn(battle));
				Vector3 from = boss.transform.position;
				Assert.Equal(new[] { Hit(boss, knight, 1) + Hit(boss, knight, 2), 0 }, MonsterTurn(battle));
				// The rush carries the boss more than 5 units down the field.
				Assert.True(boss.transform.position.y < from.y - 5);
				break;
		}
		Assert.Empty(failures);
	}

	/// <summary>
	/// Stage 1959: a CommonBoss and its hunter part (HunterBossPart_Transform, 100 hp), which sits on the boss and which a
	/// hero's hit does nothing (AttackNoDamage); the stage's bomb (atk 100, range 40: the field), fixed damage, set off by a
	/// hero breaks it: the boss is broken, in its third shape, and the part leaves the field.
	/// </summary>
	[Fact]
	public void BombBreaksTheBossPart()
	{
		TempSceneController battle = Start(1959);
		CommonBoss boss = battle.monstersList.OfType<CommonBoss>().Single(m => m.isBoss);
		HunterBossPart part = battle.monstersList.OfType<HunterBossPart>().Single();
		Assert.Same(part, boss.getHunterBossPart());
		Assert.Contains(part, boss.GetComponentsInChildren<HunterBossPart>(true)); // it sits on the boss
		Assert.True(part.CheckStatus(CoinsStatus.status.AttackNoDamage));

		MonsterTurn(battle); // the heroes' round has ended: a bomb is out
		Bomb bomb = battle.bombList.First();
		Heros hero = battle.heroesList[(int)battle.currentHeroID];
		// The bomb lies 2.5 above the hero, in the path of the flick of 0.5 upward.
		bomb.transform.position = hero.transform.position + new Vector3(0, 2.5f, 0); // it came out at random: laid in the hero's way
		BattleTests.Flick(battle, hero.transform.position, hero.transform.position + new Vector3(0, 0.5f, 0));
		BattleTests.StepUntil(() => boss.isBroke);
		Assert.True(part.isDie());
		// shapeID counts from 0, so 2 is the third shape.
		Assert.Equal(2, boss.shapeID);
		Assert.False(part.gameObject.activeSelf);
		Assert.Empty(failures);
	}
}
