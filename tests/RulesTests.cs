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
/// (dark, ranger, lent by the partner Rin); four monsters: a fire one that poisons whom it hits (6,11), a wood one
/// (14,11), a water one (10,18) and a weak light one that drops 50 coins (17,17).
/// </summary>
public class RulesTests : PlayerTest
{
	/// <summary>The stage started from the cover page with team 3 and the partner Rin, on the seed as it is or as changed here.</summary>
	TempSceneController Start(Action<JsonObject> change = null)
	{
		if (change == null) Serve(); else Serve(change);
		TempSceneController battle = BattleTests.StartStage(1801, 3, partner: "Rin");
		BattleTests.WaitHeroTurn(battle);
		return battle;
	}

	internal static JsonObject Row(JsonObject tables, string table, string key, int id)
	{
		return tables[table]["data"].AsArray().Single(r => (int)r[key] == id).AsObject();
	}

	static Heros Hero(TempSceneController battle, int cardID)
	{
		return battle.heroesList.Single(h => h != null && h.characterID == cardID);
	}

	static Monster Monster(TempSceneController battle, int monsterID)
	{
		return battle.monstersList.Single(m => m.characterID == monsterID);
	}

	// ---- a hero's move ------------------------------------------------------------------------------------------

	/// <summary>What n hits of this damage take off, with the combo's bonus (n% of them from two hits on).</summary>
	static int WithCombo(int perHit, int n)
	{
		return n * perHit + (n >= 2 ? (int)(n * perHit * n / 100f) : 0);
	}

	[Fact]
	public void FlickedHeroStrikesWhatItsRangeHoldsAndTheTeammateThatBumpsItLinksUp()
	{
		TempSceneController battle = Start();
		Heros oracle = Hero(battle, 1803), warden = Hero(battle, 1801);
		Monster wood = Monster(battle, 1802);
		oracle.statusCriFactor = -100; // no critical hits

		// the oracle's icon tapped, it is flicked up to the wood monster: it bumps it (30 SP), stops with it in its range and
		// strikes it as a mage (wood on wood x1), a hit for each of the turn's combo, 10 SP and a gauge step a hit
		Assert.True(battle.ChangeHero(oracle.teamID));
		float hp = wood.hP;
		BattleTests.Flick(battle, oracle.transform.position, oracle.transform.position + new Vector3(0, 2.5f, 0));
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERSTART);
		Assert.Equal(new BattleObject[] { wood }, oracle.getTargetInRange());
		int hits = battle.turnCombo;
		Assert.True(hits >= 1);
		Assert.Equal(WithCombo((int)MageDamage(oracle, wood, 1), hits), (int)(hp - wood.hP));
		Assert.Equal(30 + 10 * hits, oracle.mSuperSkillControl.currentSP);
		Assert.Equal(1, oracle.hitCount);

		// the warden's turn: flicked into the oracle, it bumps it (30 SP) and the two link up (the line between them); the
		// oracle strikes again, each hit 5% stronger for each hero of its link
		BattleTests.WaitHeroTurn(battle);
		Assert.Same(warden, battle.heroesList[(int)battle.currentHeroID]);
		hp = wood.hP;
		BattleTests.Flick(battle, warden.transform.position, warden.transform.position + (oracle.transform.position - warden.transform.position).normalized * 4);
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERSTART);
		Assert.Contains(oracle, warden.collidedHeroList);
		Assert.Contains(warden, oracle.collidedHeroList);
		Assert.Equal(2, CollisionLineControl.GetInstance().GetMaxChain());
		Assert.Equal(30, warden.mSuperSkillControl.currentSP);
		Assert.Empty(warden.getTargetInRange());
		Assert.Equal(WithCombo((int)(MageDamage(oracle, wood, 1) * (1 + 0.05f * oracle.collidedHeroList.Count)), battle.turnCombo), (int)(hp - wood.hP));
		Assert.True(oracle.hitCount > 1);
	}

	[Fact]
	public void KilledMonsterDropsItsCoinsTheGaugeTurnsAHeroHyperAndAFallenHeroRevives()
	{
		// here the fire monster strikes hard (attack 30000), and the oracle starts with its gauge at 29 of 30 hits
		TempSceneController battle = Start(tables =>
		{
			Row(tables, "stageMonster", "stageMonsterID", 1801)["atk"] = 30000;
			Row(tables, "bag", "bagID", 1803)["teamParam"] = new JsonObject { ["startHyper"] = 29 / 30f };
		});
		Heros warden = Hero(battle, 1801), oracle = Hero(battle, 1803);
		Monster fire = Monster(battle, 1801), light = Monster(battle, 1804);
		// the oracle's passive from its JSON ("valueUpElement": attack +20%)
		Assert.Equal(280 * 1.2f, oracle.attack, 2);
		Assert.Equal(29, oracle.hitCount);

		// the warden's skill dragged onto the weak light monster kills it: it drops its 50 coins, and a kill by a skill is a
		// step of the warden's gauge
		warden.GainSpFull(warden.transform.position, true, false);
		battle.battleUIController.useSkill(warden.teamID, battle.getMyPlayerIndex(), warden.mSuperSkillControl);
		BattleTests.Flick(battle, warden.mSuperSkillControl.rotateObject.position, light.transform.position);
		battle.battleUIController.useSkillConfirm();
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.HEROSTART, () => battle.roundState.ToString());
		Assert.True(light.isDie());
		Assert.Equal(50, (int)battle.money);
		Assert.Equal(1, warden.hitCount);

		// flicked up beside the fire monster, the warden falls on the monsters' turn: its icon shows it dead, its afflictions go
		BattleTests.Flick(battle, warden.transform.position, warden.transform.position + new Vector3(0, 2.5f, 0));
		BattleTests.WaitHeroTurn(battle);
		Assert.True(warden.isDie());
		Assert.True(battle.battleUIController.battleHeroIconList[warden.teamID].dieIcon.activeSelf);
		Assert.Empty(warden.statusList);
		Assert.False(battle.ChangeHero(warden.teamID)); // a fallen hero can't take the turn

		// the oracle's turn (its icon tapped): its hits on the wood monster fill the gauge: hyper, its attack 50% up (on top of
		// its passive's 20%), and the hyper strike hits each monster within 15 (a tenth of attack squared over 4.5 x defence)
		Assert.True(battle.ChangeHero(oracle.teamID));
		oracle.statusCriFactor = -100;
		float fireHp = fire.hP;
		BattleTests.Flick(battle, oracle.transform.position, oracle.transform.position + new Vector3(0, 2.5f, 0));
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERSTART);
		Assert.True(oracle.isHyper);
		Assert.Equal(0, oracle.hitCount);
		Assert.Equal(280 * 1.7f, oracle.attack, 2);
		float power = oracle.attack;
		Assert.Equal((int)(Mathf.Min(power * power / (4.5f * fire.defence), power) * 0.5f * 0.1f), (int)(fireHp - fire.hP)); // fire resists wood
		Assert.True(Vector2.Distance(fire.transform.position, oracle.transform.position) <= 15);

		// the rebirth ticket's answer: the fallen warden stands again, whole, its leader's rise back
		BattleTests.WaitHeroTurn(battle);
		battle.reviveOneHero(warden);
		Assert.False(warden.isDie());
		Assert.Equal((float)warden.maxHP, (float)warden.hP);
		Assert.Equal(1.2f, (float)warden.mCaptainAtk, 2);
		Assert.Equal(1100f, warden.maxHP, 2);
		Assert.False(battle.battleUIController.battleHeroIconList[warden.teamID].dieIcon.activeSelf);
	}

	// ---- captain (leader) skills -------------------------------------------------------------------------------

	[Theory]
	// the seed: the leader's buffs water heroes (atk +20%, hp +10%); the partner's list buffs rangers (def +20%) and race 2 (rcv +30%)
	[InlineData(null, null, new[] { 1.2f, 1.1f, 1, 1 }, new[] { 1, 1, 1.2f, 1 }, new[] { 1, 1, 1, 1.3f }, new[] { 1, 1, 1, 1f }, new[] { 1, 1, 1.2f, 1f })]
	// a leader's type buff (rangers: atk +50%) and a partner's race buff (race 1: hp +40%, def +10%)
	[InlineData("{\"typeBuff\":{\"param1\":1,\"atk\":50}}", "{\"raceBuff\":{\"param1\":1,\"hp\":40,\"def\":10}}",
		new[] { 1, 1, 1, 1f }, new[] { 1.5f, 1, 1, 1 }, new[] { 1, 1, 1, 1f }, new[] { 1, 1.4f, 1.1f, 1 }, new[] { 1.5f, 1, 1, 1f })]
	// a leader's element shield (fire hits on the team halved): no stat rises
	[InlineData("{\"elementShield\":{\"param1\":2,\"factor\":50}}", "[]",
		new[] { 1, 1, 1, 1f }, new[] { 1, 1, 1, 1f }, new[] { 1, 1, 1, 1f }, new[] { 1, 1, 1, 1f }, new[] { 1, 1, 1, 1f })]
	public void LeaderAndPartnerSkillsBuffTheirHeroesFromTheStart(string leader, string partner, float[] warden, float[] scout, float[] oracle, float[] blade, float[] ranger)
	{
		TempSceneController battle = Start(tables =>
		{
			if (leader != null) Row(tables, "skill", "skillID", 1811)["param"] = leader;
			if (partner != null) Row(tables, "skill", "skillID", 1815)["param"] = partner;
		});
		// each hero's captain rises (atk, hp, def, rcv), and its stats are its card's times them
		var expected = new Dictionary<int, float[]> { [1801] = warden, [1802] = scout, [1803] = oracle, [1804] = blade, [1805] = ranger };
		foreach (var pair in expected)
		{
			Heros hero = Hero(battle, pair.Key);
			JsonObject tables = JsonNode.Parse(File.ReadAllText(seedPath))["tables"].AsObject();
			JsonObject card = pair.Key == 1805 ? Row(tables, "friend", "friendID", 1801)["card"].AsObject() : Row(tables, "bag", "bagID", pair.Key); // Rin lends 1805
			Assert.Equal(pair.Value, new[] { (float)hero.mCaptainAtk, (float)hero.mCaptainHP, (float)hero.mCaptainDef, (float)hero.mCaptainRec });
			Assert.Equal((int)card["hp"] * pair.Value[1], hero.maxHP, 2);
			Assert.Equal((int)card["def"] * pair.Value[2], hero.defence, 2);
			Assert.Equal((int)card["rcv"] * pair.Value[3], hero.recover, 2);
			if (hero.passiveList.Count == 0) Assert.Equal((int)card["atk"] * pair.Value[0], hero.attack, 2);
		}
		// a hit of 100 on the leader: halved when it comes from fire under the shield
		Heros leaderHero = Hero(battle, 1801);
		float hp = leaderHero.hP;
		leaderHero.Attacked(Monster(battle, 1801), 100);
		Assert.Equal(leader != null && leader.Contains("elementShield") ? 50 : 100, (int)(hp - leaderHero.hP));
		hp = leaderHero.hP;
		leaderHero.Attacked(Monster(battle, 1802), 100);
		Assert.Equal(100, (int)(hp - leaderHero.hP));
	}

	[Fact]
	public void MovePassiveRecoveryBuffAddsToTheHerosRecovery()
	{
		// the warden (recovery 100, defence 120) gets a passive: +50 recovery for a move of full force
		TempSceneController battle = Start(tables => tables["skill"]["data"].AsArray().Add(new JsonObject
			{ ["skillID"] = 1841, ["cardID"] = 1801, ["type"] = 3, ["param"] = "{\"buffByMove\":{\"rcv\":50}}", ["level"] = 1, ["cd"] = 0 }));
		Heros warden = Hero(battle, 1801);
		Assert.Equal(100f, warden.recover, 2);
		warden.passive_BuffByMove(1);
		Assert.Equal(150f, warden.recover, 2);
	}

	// ---- super skills ---------------------------------------------------------------------------------------------

	/// <summary>The damage of a super skill: (attack x its factor) squared over twice the defence, at most that, times the element's factor.</summary>
	static int SkillDamage(Heros master, BattleObject target, float factor, float elementFactor)
	{
		float atk = master.attack * factor;
		return (int)(Mathf.Min(atk * atk / (2 * target.defence), atk) * elementFactor);
	}

	[Fact]
	public void FullSpSkillIsChosenAimedCancelledThenConfirmedAndStrikesWhatItCovers()
	{
		TempSceneController battle = Start();
		Heros warden = Hero(battle, 1801);
		SuperSkills skill = warden.mSuperSkillControl;
		Monster fire = Monster(battle, 1801), wood = Monster(battle, 1802);
		BattleHeroIcon icon = battle.battleUIController.battleHeroIconList[warden.teamID];

		// the skill's SP (its cooldown 3 x 30) fills as the hero gains it; the icon's gauge turns from empty (180) to full (0)
		Assert.Equal(90, skill.maxSP);
		Assert.False(battle.mSuperSkillController.CanUseSkill(warden.teamID, skill));
		warden.GainSpFull(warden.transform.position, true, false);
		Assert.Equal(90, skill.currentSP);
		BattleTests.StepUntil(() => Mathf.Abs(icon.spBar.localEulerAngles.z) < 0.01f, () => icon.spBar.localEulerAngles.z.ToString());

		// chosen (the icon's tap): the range shows around the hero, the round waits for the aim
		battle.battleUIController.useSkill(warden.teamID, battle.getMyPlayerIndex(), skill);
		Assert.Equal(BattleProcess.RoundStates.HEROSKILLAIMING, battle.roundState);
		Assert.True(skill.rotateObject.gameObject.activeSelf);
		Assert.Empty(skill.GetObjectInRange());
		// cancelled: back to the hero's turn, the SP kept
		battle.battleUIController.hideSkill();
		Assert.Equal(BattleProcess.RoundStates.HEROSTART, battle.roundState);
		Assert.False(skill.rotateObject.gameObject.activeSelf);
		Assert.Equal(90, skill.currentSP);

		// chosen again and aimed: the finger drags the circle onto the fire monster
		battle.battleUIController.useSkill(warden.teamID, battle.getMyPlayerIndex(), skill);
		BattleTests.Flick(battle, skill.rotateObject.position, fire.transform.position);
		Assert.True(Vector2.Distance(fire.transform.position, skill.rotateObject.position) < 0.01f);
		Assert.Equal(new BattleObject[] { fire }, skill.GetObjectInRange());
		float fireHp = fire.hP, woodHp = wood.hP;
		int damage = SkillDamage(warden, fire, 1.5f, 1.5f); // water beats fire

		// confirmed: the cut-in names the skill, the skill strikes what it covers by the formula, then the SP is spent
		battle.battleUIController.useSkillConfirm();
		Assert.Equal(BattleProcess.RoundStates.HEROSKILLUSE, battle.roundState);
		string name = ServerConnection.GetInstance().GetSkillById(1821, 1).name;
		BattleTests.StepUntil(() => battle.battleUIController.battleCutScene.skillNameText1List[(int)warden.element - 1].text == name + "!");
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.HEROSTART, () => battle.roundState.ToString());
		Assert.Equal(fireHp - damage, (float)fire.hP, 0);
		Assert.Equal(woodHp, (float)wood.hP);
		Assert.Equal(0, skill.currentSP);
		BattleTests.StepUntil(() => Mathf.Abs(icon.spBar.localEulerAngles.z - 180) < 0.01f, () => icon.spBar.localEulerAngles.z.ToString());
	}

	[Fact]
	public void SkillsCallAFighterAndThrowBackWhatTheyStrike()
	{
		TempSceneController battle = Start();
		Heros blade = Hero(battle, 1804), ranger = Hero(battle, 1805);
		Monster wood = Monster(battle, 1802);

		// the ranger's lance, straight up at first, turns with the finger toward the wood monster; confirmed, it strikes it
		// (dark on wood: x1) and throws it back
		Assert.True(battle.ChangeHero(ranger.teamID));
		ranger.GainSpFull(ranger.transform.position, true, false);
		SuperSkills lance = ranger.mSuperSkillControl;
		battle.battleUIController.useSkill(ranger.teamID, battle.getMyPlayerIndex(), lance);
		Assert.Equal(new BattleObject[] { Monster(battle, 1801) }, lance.GetObjectInRange());
		Vector3 from = ranger.transform.position;
		BattleTests.Flick(battle, from + new Vector3(0, 3, 0), from + (wood.transform.position - from).normalized * 3);
		Assert.Equal(new BattleObject[] { wood }, lance.GetObjectInRange());
		float woodHp = wood.hP, away = Vector2.Distance(wood.transform.position, from);
		int damage = SkillDamage(ranger, wood, 1.5f, 1);
		battle.battleUIController.useSkillConfirm();
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.HEROSTART, () => battle.roundState.ToString());
		Assert.Equal(woodHp - damage, (float)wood.hP, 0);
		Assert.True(Vector2.Distance(wood.transform.position, from) > away + 1);

		// the blade's call: its circle dragged beside the wood monster; confirmed, a fighter of the blade's kind stands there
		// with half the blade's card stats (the skill's buff value)
		Assert.True(battle.ChangeHero(blade.teamID));
		blade.GainSpFull(blade.transform.position, true, false);
		SuperSkills call = blade.mSuperSkillControl;
		battle.battleUIController.useSkill(blade.teamID, battle.getMyPlayerIndex(), call);
		Vector3 spot = wood.transform.position + new Vector3(0, -2.5f, 0);
		BattleTests.Flick(battle, call.rotateObject.position, spot);
		battle.battleUIController.useSkillConfirm();
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.HEROSTART, () => battle.roundState.ToString());
		Summon fighter = battle.summonsList.Single();
		Assert.True(Vector2.Distance(fighter.transform.position, spot) < 0.1f);
		Assert.Equal(900 * 0.5f, fighter.maxHP, 2);
		Assert.Equal((int)(320 * 0.5f), fighter.attack, 2);
		Assert.Equal(Nature.Element.LIGHT, fighter.element);

		// the blade's action: the fighter joins the team's attack on the wood monster beside it
		woodHp = wood.hP;
		BattleTests.Flick(battle, blade.transform.position, blade.transform.position + new Vector3(1, -1, 0));
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERSTART);
		Assert.True(wood.hP < woodHp); // (the heroes stand out of its reach)
	}

	[Fact]
	public void RandomHitSkillConfirmedOverNothingEndsAndTheTurnGoesOn()
	{
		// the warden's skill made a random hit (one strike on one of what it covers), confirmed where it covers nothing
		TempSceneController battle = Start(tables => Row(tables, "skill", "skillID", 1821)["param"] =
			"[1,1,0,1.5,1,0,\"Circle/skillWaterCircle_1_S\",\"Circle Skills/circle_skill_water_type01_s\",[[68,0,4],[79,0,1]]]");
		Heros warden = Hero(battle, 1801);
		SuperSkills skill = warden.mSuperSkillControl;
		warden.GainSpFull(warden.transform.position, true, false);
		battle.battleUIController.useSkill(warden.teamID, battle.getMyPlayerIndex(), skill);
		Assert.Empty(skill.GetObjectInRange());
		battle.battleUIController.useSkillConfirm();
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.HEROSTART, () => battle.roundState.ToString());
		Assert.Equal(0, skill.currentSP);
	}

	// ---- status effects -------------------------------------------------------------------------------------------

	/// <summary>The hero's turn: it takes its SP in full and its skill (no aim: the skill covers the field) is confirmed.</summary>
	static void UseSkill(TempSceneController battle, Heros hero)
	{
		if (battle.currentHeroID != hero.teamID) Assert.True(battle.ChangeHero(hero.teamID));
		hero.GainSpFull(hero.transform.position, true, false);
		battle.battleUIController.useSkill(hero.teamID, battle.getMyPlayerIndex(), hero.mSuperSkillControl);
		battle.battleUIController.useSkillConfirm();
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.HEROSTART, () => battle.roundState.ToString());
	}

	/// <summary>The damage of one normal attack of a mage: attack squared over five times the defence (a mage counts 0.8 of it), at most the attack, times the element's factor.</summary>
	static float MageDamage(Coins from, Coins to, float factor)
	{
		float atk = from.attack;
		return Mathf.Min(atk * atk / (5 * to.defence * 0.8f), atk) * factor;
	}

	static int Hit(Heros hero, Monster target)
	{
		float hp = target.hP;
		hero.ReportDoDamageOn(target, hero, 1, true);
		return (int)(hp - target.hP);
	}

	static string[] Statuses(Coins coin)
	{
		return coin.statusList.Select(s => s.GetType().Name).ToArray();
	}

	[Fact]
	public void SkillAfflictionsOnMonstersTakeEffectOnTheirTurnsAndWearOff()
	{
		TempSceneController battle = Start();
		Heros oracle = Hero(battle, 1803);
		Monster fire = Monster(battle, 1801), wood = Monster(battle, 1802), water = Monster(battle, 1803);
		UseSkill(battle, oracle);

		// each monster's afflictions, as the skill's conditions give them by its element (and a wood mark on all)
		Assert.Equal(new[] { "MonsterStatusPoison", "MonsterStatusAtkDownBuff", "MonsterStatusDefDownBuff", "MonsterStatusStun", "MonsterStatusStopped", "MonsterStatusMarking" }, Statuses(fire));
		Assert.Equal(new[] { "MonsterStatusMarking", "MonsterStatusFire", "MonsterStatusBleeding", "MonsterStatusBug", "MonsterStatusFlowerPowder", "MonsterStatusFrozen", "MonsterStatusConfusion",
			"MonsterStatusTaunt", "MonsterStatusStoppedDark", "MonsterStatusHealSuckDown" }, Statuses(wood));
		Assert.Equal(new[] { "MonsterStatusMarking", "MonsterStatusheartControl", "MonsterStatusMissAttack", "MonsterStatusStoppedLight", "MonsterStatusAtkUpBuff", "MonsterStatusDefUpBuff",
			"MonsterStatusElementDeduction", "MonsterStatusElementDeduction", "MonsterStatusElementDeduction", "MonsterStatusBossStun", "MonsterStatusRaceDeduction",
			"MonsterStatusAttackTypeDeduction" }, Statuses(water));
		// the HP bar shows an icon for each
		foreach (Monster m in new[] { fire, wood, water })
			Assert.Equal(m.statusList.Select(st => (int)st.theStatus), m.HpBar.statusIconList.Where(i => i.gameObject.activeSelf).Select(i => int.Parse(i.sprite.name.Split('_')[1])));

		// the stats they change: attack and defence down (x0.7) or up (x1.3), flower powder (x0.5) and frozen (x0.7) defence,
		// a stop's friction, the taunter as target, the miss and heal-suck rates
		Assert.Equal(30 * 0.7f, fire.attack, 2);
		Assert.Equal(60 * 0.7f, fire.defence, 2);
		Assert.Equal(60 * 0.5f * 0.7f, wood.defence, 2);
		Assert.Equal(100 * 1.3f, water.attack, 2);
		Assert.Equal(60 * 1.3f, water.defence, 2);
		Assert.All(new[] { fire, wood, water }, m => Assert.Equal(2f, m.mCoinStatuFriction, 2));
		Assert.Same(oracle, wood.linktarget);
		Assert.Equal(0.5f, water.mPassiveAttackHitPercent, 2);
		Assert.Equal(0.5f, wood.statusHealSuckDown, 2);

		// the hits they take: marked for wood (+20%), nothing at all (attack-no-damage)
		oracle.statusCriFactor = -100;
		Assert.Equal((int)(MageDamage(oracle, fire, 0.5f) * 1.2f), Hit(oracle, fire)); // fire resists wood
		Assert.Equal(0, Hit(oracle, water));

		// the oracle's turn ends (flicked aside); on their turn the stunned and frozen monsters stay, the poisoned loses 0.7 x
		// the oracle's attack, the burning 200 and then 1% of what it lacks, and the bug cuts its HP to 98.5% at the end
		float poison = 0.7f * oracle.attack;
		Vector3 fireAt = fire.transform.position, woodAt = wood.transform.position;
		float fireHp = fire.hP, woodHp = wood.hP;
		BattleTests.Flick(battle, oracle.transform.position, oracle.transform.position + new Vector3(1, -1, 0));
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERSTART);
		Assert.Equal(fireHp, (float)fire.hP);
		Assert.Equal(woodHp, (float)wood.hP);
		BattleTests.WaitHeroTurn(battle);
		Assert.Equal(fireAt, fire.transform.position);
		Assert.Equal(woodAt, wood.transform.position);
		Assert.Equal((int)(fireHp - (int)poison), (int)fire.hP);
		int burnt = (int)woodHp - 200;
		burnt -= (int)((wood.maxHP - burnt) * 0.01f);
		Assert.Equal(Mathf.Min(burnt, (1 - (0.5f + 2 * 0.5f) / 100) * wood.maxHP), (float)wood.hP);

		// the one-round afflictions are gone (stun, stops, attack-no-damage, boss stun); the others count down
		Assert.DoesNotContain("MonsterStatusStun", Statuses(fire));
		Assert.Equal(2, fire.statusList.Single(st => st.theStatus == CoinsStatus.status.Posion).remain);
		Assert.All(new[] { fire, wood, water }, m => Assert.Equal(0f, m.mCoinStatuFriction, 2));
		Assert.DoesNotContain(water.statusList, st => st.theStatus == CoinsStatus.status.AttackNoDamage || st.theStatus == CoinsStatus.status.BossStunned);
		// so the water monster now takes wood's hits halved (its wood damage-down) after wood's x1.5 over water and the mark
		Assert.Equal((int)(MageDamage(oracle, water, 1.5f) * 1.2f * 0.5f), Hit(oracle, water));
	}

	[Fact]
	public void MonsterStartsWithTheStatusesOfItsData()
	{
		// the wood monster's data gives it poison (status 1) for three rounds: it comes on the field with it
		TempSceneController battle = Start(t => Row(t, "stageMonster", "stageMonsterID", 1802)["monsterParam"] = "{\"aoeRange\":6,\"AI\":0,\"FixCD\":true,\"status\":[{\"id\":1,\"round\":3}]}");
		Monster wood = Monster(battle, 1802);
		Assert.Equal(3, wood.statusList.OfType<MonsterStatusPoison>().Single().remain);
	}

	[Fact]
	public void AfflictionsAMonsterLaysOnAHeroAndTheTeamsBuffsActOnItsNextActions()
	{
		TempSceneController battle = Start();
		Heros warden = Hero(battle, 1801), scout = Hero(battle, 1802);
		BattleHeroIcon icon = battle.battleUIController.battleHeroIconList[warden.teamID];

		// the warden goes up to the fire monster; on the monsters' turn that one strikes it, and its passive (on attack) lays
		// its twenty afflictions: some put off those laid before (heart control a confusion, each stop the one before); each
		// counts in the battle's statistics (the two damage-downs, which show their own effect, do not)
		BattleTests.Flick(battle, warden.transform.position, warden.transform.position + new Vector3(0, 2.5f, 0));
		BattleTests.WaitHeroTurn(battle);
		Assert.Same(scout, battle.heroesList[(int)battle.currentHeroID]);
		int[] laid = { 1, 15, 21, 9, 8, 5, 7, 22, 26, 19, 2, 20, 25, 23, 14, 3, 12, 13 };
		Assert.All(laid, st => Assert.True(StatisticController.GetInstance().GetBattleLandOnTimesStat(BattleStatName.ADD_STATUS, st) >= 1, "status " + st));
		// (a frozen hero may break free at a round's end: a chance of 1 in 3)
		Assert.Equal(new[] { "StatusPoison", "StatusFire", "StatusBleeding", "StatusBug", "StatusFlowerPowder", "StatusAtkDownBuff", "StatusDefDownBuff", "StatusMissAttack",
			"StatusHealSuckDown", "StatusMarking", "StatusStun", "StatusheartControl", "StatusSkipSkill", "StatusStoppedLight", "StatusAttackTypeDeduction",
			"StatusRaceDeduction" }, Statuses(warden).Where(n => n != "StatusFrozen"));
		Assert.Equal(warden.statusList.Select(st => (int)st.theStatus), warden.HpBar.statusIconList.Where(i => i.gameObject.activeSelf).Select(i => int.Parse(i.sprite.name.Split('_')[1])));
		Assert.Equal(CoinsStatus.status.RaceDamageDown, warden.statusList.OfType<StatusRaceDeduction>().Single().theStatus); // its icon is the race damage-down's
		bool frozen = warden.CheckStatus(CoinsStatus.status.Frozen);
		Assert.Equal(frozen, icon.frozenObject.activeSelf);
		// its icon shows it stunned and its skill skipped; flower powder halves its attack and defence, which the debuffs take
		// down by 30% more (and the ice by 30% more); it slows (stopped) and misses
		Assert.True(icon.stunObject.activeSelf);
		Assert.True(icon.SkipSkillObject.activeSelf);
		Assert.Equal(360 * 0.5f * 0.7f, warden.attack, 2);
		Assert.Equal(120 * 0.5f * 0.7f * (frozen ? 0.7f : 1), warden.defence, 2);
		Assert.Equal(2f, warden.mCoinStatuFriction, 2);
		Assert.Equal(0.5f, warden.mPassiveAttackHitPercent, 2);
		Assert.Equal(0.5f, warden.statusHealSuckDown, 2);

		// a hit of 100 from the fire monster (a melee of no race): halved by the attack-type damage-down, and again by the race one
		Monster fire = Monster(battle, 1801);
		float before = warden.hP;
		warden.Attacked(fire, 100);
		Assert.Equal(25, (int)(before - warden.hP));

		// the scout's team skill: it heals 30% of the max HP, but not the bleeding warden (its heals x0); the attack-up puts off
		// the attack-down; the warden is soul-linked to the scout (+20% of the scout's attack, defence and recovery)
		scout.DirectDamage(300, false);
		float scoutHp = scout.hP, wardenHp = warden.hP, scoutCri = scout.statusCriFactor;
		UseSkill(battle, scout);
		Assert.Equal(Mathf.Min(scoutHp + 0.3f * scout.maxHP, scout.maxHP), (float)scout.hP, 0);
		Assert.Equal(wardenHp, (float)warden.hP);
		Assert.DoesNotContain("StatusAtkDownBuff", Statuses(warden));
		Assert.Contains("StatusAtkUpBuff", Statuses(warden));
		StatusSoulLink link = warden.statusList.OfType<StatusSoulLink>().Single();
		Assert.Equal(0.2f * scout.attack, link.SoulLinkAtk, 2);
		Assert.Equal(360 * 0.5f * 1.3f + link.SoulLinkAtk, warden.attack, 2);
		Assert.Equal(350 * 1.3f, scout.attack, 2);
		Assert.Equal(scoutCri + 20, scout.statusCriFactor, 2);
		Assert.Equal(90 * 1.2f * 1.3f, scout.defence, 2); // (the partner's rise for rangers, then the defence-up)
		// and its fire damage-down halves a fire hit on the scout
		before = scout.hP;
		scout.Attacked(fire, 100);
		Assert.Equal(50, (int)(before - scout.hP));

		// the scout's action ends the warden's self round too: stunned, the warden does not strike the fire monster beside it;
		// its afflictions tick in their order (poison 0.7 x the monster's attack, burning 200, bleeding 1% of what it lacks),
		// and the bug caps its HP at 95%
		float hp = warden.hP, fireHp = fire.hP;
		foreach (CoinsStatus st in warden.statusList.ToList())
		{
			if (st is StatusPoison) hp -= (int)(0.7f * 30);
			if (st is StatusFire) hp -= 200;
			if (st is StatusBleeding) hp -= (int)((warden.maxHP - hp) * 0.01f);
		}
		BattleTests.Flick(battle, scout.transform.position, scout.transform.position + new Vector3(1, -1, 0));
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERSTART);
		Assert.Equal(fireHp, (float)fire.hP);
		Assert.Equal(hp, (float)warden.hP);
		Assert.Equal(0.95f * warden.maxHP, warden.mFPBug, 0);
	}

	[Fact]
	public void AMonstersHitPassiveSeeksTheHitHerosTeammatesThoughTheTeamHasAnEmptyPlace()
	{
		// the team without the blade (an empty place); the fire monster's passive, on a hit, strikes with its attack the
		// nearest teammate that a circle around the hit hero holds
		TempSceneController battle = Start(tables =>
		{
			Row(tables, "team", "teamId", 3)["heroes"].AsArray().RemoveAt(3);
			Row(tables, "stageMonster", "stageMonsterID", 1801)["skill"][0]["param"] = "{\"randomAttackInTargetRange\":{\"factor\":1,\"atk\":1}}";
		});
		Assert.Contains(null, battle.heroesList);
		Heros warden = Hero(battle, 1801);
		float hp = warden.hP;

		// the warden goes up to the fire monster; on the monsters' turn that one strikes it, and the turn comes back to the team
		BattleTests.Flick(battle, warden.transform.position, warden.transform.position + new Vector3(0, 2.5f, 0));
		BattleTests.WaitHeroTurn(battle);
		Assert.True(warden.hP < hp);
	}

	[Fact]
	public void AHerosLinkDamageDownCutsAHitOnItOnceWhateverPassivesTheStrikerHolds()
	{
		// the warden's link passive ("amDamageDown") at half: a hit of 100 on it is 50, from the wood monster (no
		// passives) as from the oracle (its "valueUpElement")
		TempSceneController battle = Start();
		Heros warden = Hero(battle, 1801), oracle = Hero(battle, 1803);
		Monster wood = Monster(battle, 1802);
		warden.mLinkDamageDown = 0.5f;
		Assert.Empty(wood.passiveList);
		Assert.Equal(50f, wood.AttackPassive(warden, wood, 100f), 2);
		Assert.Single(oracle.passiveList);
		Assert.Equal(50f, oracle.AttackPassive(warden, oracle, 100f), 2);
	}

	[Fact]
	public void AHerosSaveKeepsASkillsHiddenRiseAndItsSoulLinksBonusWhichGoesWithTheLink()
	{
		// the oracle with a skill's hidden attack rise (+100, two rounds) and the warden's soul link (half its attack)
		TempSceneController battle = Start();
		Heros warden = Hero(battle, 1801), oracle = Hero(battle, 1803);
		float attack = oracle.attack;
		oracle.hiddenCoinValueList.Add(new HiddenCoinValue(oracle, 2, 100, 0, 0, 0));
		warden.mSuperSkillControl.star6Dmg1 = 0.5f;
		oracle.AddStatus(warden, CoinsStatus.status.SoulLink, 2);
		float linked = oracle.attack;
		Assert.Equal(attack + 100 + warden.attack * 0.5f, linked, 1);

		// its round's save loaded back (as a recovered battle does): the same attack; the link gone, its bonus goes too
		BattleObjectData saved = oracle.save();
		oracle.hiddenCoinValueList.Clear(); // a recovered battle's hero starts without
		oracle.load(saved);
		Assert.Equal(linked, (float)oracle.attack, 1);
		oracle.RemoveStatus(CoinsStatus.status.SoulLink);
		Assert.Equal(attack + 100, (float)oracle.attack, 1);
	}

	[Fact]
	public void ARangerMonsterWhoseInnerReachIsShortStillMovesToAPlaceOnTheField()
	{
		// the wood monster a ranger (AI 3) with a reach of 12 and no inner reach: on its turn it seeks a place between
		// heroes its reach holds; three heroes nudged in turn, the third turn's heroes at (6, 4.5), (10, 4.5) and (14, 4),
		// the first and last farther apart (8) than the circle of half its two reaches (radius 3) can join
		TempSceneController battle = Start(tables => Row(tables, "stageMonster", "stageMonsterID", 1802)["monsterParam"] = "{\"aoeRange\":12,\"aoeRange2\":0,\"AI\":3,\"FixCD\":true}");
		Monster wood = Monster(battle, 1802);
		for (int turn = 0; turn < 3; turn++)
		{
			Heros hero = battle.heroesList[(int)battle.currentHeroID];
			BattleTests.Flick(battle, hero.transform.position, hero.transform.position + new Vector3(0, 0.3f, 0));
			BattleTests.WaitHeroTurn(battle);
		}
		Assert.False(float.IsNaN(wood.transform.position.x) || float.IsNaN(wood.transform.position.y), wood.transform.position.ToString());
	}
}
