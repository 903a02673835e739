using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The props of the seed's chapter 1900 (a stage a family of props, with a far monster that waits out the battle at
/// (17, 17)), met by team 4 (Aqua Knight at (6, 4), Flame Archer at (10, 4)) flicked at them.
/// </summary>
public class FieldTests : HardWorldTest
{
	/// <summary>
	/// The hero whose turn it is is flicked the way of the drag (world units); returns what each hero of the team and
	/// each monster lost by the end of the hero's move (the monsters' turn then runs at the next call).
	/// </summary>
	static int[] HeroTurn(TempSceneController battle, Vector3 drag)
	{
		BattleTests.WaitHeroTurn(battle);
		List<BattleObject> units = BossTests.Team(battle).Cast<BattleObject>().Concat(battle.monstersList).ToList();
		// Taken before the flick, as hp changes as the move goes on.
		float[] hp = units.Select(u => (float)u.hP).ToArray();
		Heros hero = battle.heroesList[(int)battle.currentHeroID];
		BattleTests.Flick(battle, hero.transform.position, hero.transform.position + drag);
		// Stops before the monsters act, so only the hero's move is counted.
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERLOOP || BattleTests.Ended(battle));
		// The order is the team, then the monsters; a loss under one point counts as 0.
		return units.Select((u, i) => (int)(hp[i] - u.hP)).ToArray();
	}

	/// <summary>
	/// Up is a flick long enough to reach the prop above a hero; Nudge only moves it a little.
	/// </summary>
	static readonly Vector3 Up = new Vector3(0, 1.5f, 0), Nudge = new Vector3(0, 0.5f, 0);

	/// <summary>A prop's direct hit: its attack squared over five times the defence, at most its attack (no element).</summary>
	static int PropHit(float atk, BattleObject target)
	{
		// ATK 200 on DEF 50: 40,000 / 250 = 160; on DEF 20: 400, capped to 200. The cast drops the
		// fraction.
		return (int)Mathf.Min(atk * atk / (5 * target.defence), atk);
	}

	/// <summary>
	/// Stage 1950: a thunder tower (atk 200) above the knight, a frozen tower above the archer; stage 1951: a lava tower
	/// above the knight, a collider damage block (atk 100, no range: every unit on the field) above the archer and an
	/// on/off tower. A hero flicked up bumps the one above it.
	/// </summary>
	[Theory]
	[InlineData(1950)]
	[InlineData(1951)]
	public void TowersActOnTheHeroThatBumpsThem(int stageID)
	{
		TempSceneController battle = BossTests.Start(stageID);
		List<Heros> team = BossTests.Team(battle);
		Monster far = battle.monstersList.Single();
		int[] knightTurn = HeroTurn(battle, Up);
		int[] archerTurn = HeroTurn(battle, Up);
		if (stageID == 1950)
		{
			Assert.Equal(PropHit(200, team[0]), knightTurn[0]);
			Assert.True(team[1].CheckContainStatus(CoinsStatus.status.Frozen));
		}
		else
		{
			Assert.True(team[0].CheckContainStatus(CoinsStatus.status.Fire));
			// the block hits every unit on the field (the knight burns too)
			Assert.Equal(new[] { PropHit(100, team[1]), PropHit(100, far) }, archerTurn.Skip(1));
			Assert.True(archerTurn[0] >= PropHit(100, team[0]));
			Props_OnOffTower onOff = battle.propsController.propsList.OfType<Props_OnOffTower>().Single();
			Assert.False(battle.propsController.isOnOffTowerOn(onOff.id));
		}
		Assert.Empty(failures);
	}

	/// <summary>
	/// Stage 1952: the knight stops on a magic circle switch (group 1): the group's magic circle hides and its on/off
	/// lamp goes off; the archer stops on a door switch (group 2): the door opens; the on/off circle nobody stands on stays
	/// off.
	/// </summary>
	[Fact]
	public void SwitchesDriveTheGadgetsOfTheirGroup()
	{
		TempSceneController battle = BossTests.Start(1952);
		PropsController props = battle.propsController;
		Props_MagicCircle circle = props.propsList.OfType<Props_MagicCircle>().Single();
		Props_OnOffConst lamp = props.propsList.OfType<Props_OnOffConst>().Single();
		Props_MoveWall door = props.propsList.OfType<Props_MoveWall>().Single();
		Assert.True(circle.gameObject.activeSelf);
		Assert.True(lamp.enable);
		HeroTurn(battle, Nudge);
		Assert.Equal(1, props.propsList.OfType<Props_MagicCircleSwitch>().Single().getTriggerCount());
		Assert.False(circle.gameObject.activeSelf);
		Assert.False(lamp.enable);
		// b1 is the door's open flag: still shut after the knight's turn.
		Assert.False(door.save().b1);
		HeroTurn(battle, Nudge);
		Assert.True(door.save().b1); // open
		Props_OnOffCircle onOff = props.propsList.OfType<Props_OnOffCircle>().Single();
		Assert.False(props.isOnOffCircleOn(onOff.id));
		Assert.Empty(failures);
	}

	/// <summary>
	/// Stage 1953: the knight stops in a circle for heroes (it counts and moves on); a damage circle (round 1, atk 100)
	/// blasts every hero each monsters' turn while its switch block is off it; an hp damage object (atk 100, no range)
	/// explodes on every unit when destroyed and comes back in the monsters' turn; a monster exit zone, an empty point,
	/// a moving block and plain props (crate, ball, statue) stand on the field.
	/// </summary>
	[Fact]
	public void FloorCirclesAndHazardsActByTheirData()
	{
		TempSceneController battle = BossTests.Start(1953);
		List<Heros> team = BossTests.Team(battle);
		PropsController props = battle.propsController;
		Monster far = battle.monstersList.Single();
		HeroTurn(battle, Nudge);
		Assert.Equal(1, props.numOfHeroReachedCircle());
		// The first entry is the knight's loss.
		Assert.Equal(new[] { PropHit(100, team[0]) }, BossTests.MonsterTurn(battle).Take(1)); // the damage circle's blast
		Props_HpDamage hazard = props.propsList.OfType<Props_HpDamage>().Single();
		PropsHpObject hazardHp = hazard.GetComponent<PropsHpObject>();
		float[] hp = { team[0].hP, team[1].hP, far.hP };
		// Taking all its hp destroys it, which sets off the explosion at once.
		hazardHp.DirectDamage(hazardHp.maxHP);
		Assert.Equal(new[] { PropHit(100, team[0]), PropHit(100, team[1]), PropHit(100, far) },
			new[] { (int)(hp[0] - team[0].hP), (int)(hp[1] - team[1].hP), (int)(hp[2] - far.hP) });
		Assert.False(hazard.enable);
		BossTests.MonsterTurn(battle);
		Assert.True(hazard.enable); // healed back in the monsters' props turn
		Assert.Equal((float)hazardHp.maxHP, (float)hazardHp.hP);
		Assert.Equal(new[] { "Crate", "Props_EmptyPoint", "Props_MelStatue", "Props_MonsterDisappear", "Props_MoveBlock", "TheBall" },
			props.propsList.Select(p => p.GetType().Name).Where(n => n != "Props_Circle" && !n.StartsWith("Props_Damage") && n != "Props_HpDamage").OrderBy(n => n));
		Assert.Empty(failures);
	}

	/// <summary>Stage 1954: the pull and push seed pools (2 circles each, factor 1) lay all their circles at the round's start.</summary>
	[Fact]
	public void SeedPoolsLayTheirCirclesEachRound()
	{
		TempSceneController battle = BossTests.Start(1954);
		BattleTests.WaitHeroTurn(battle);
		Assert.Equal(2, battle.propsController.propsList.OfType<Props_PullCircle>().Count(c => c.gameObject.activeSelf));
		Assert.Equal(2, battle.propsController.propsList.OfType<Props_PushCircle>().Count(c => c.gameObject.activeSelf));
		Assert.Empty(failures);
	}

	/// <summary>
	/// Stage 1955: two catching devices above the heroes: once both are bumped, the controller's laser runs between them
	/// and both stand down; an all round cannon stands beside them.
	/// </summary>
	[Fact]
	public void CatchingDevicesLaserOnceBothAreBumped()
	{
		TempSceneController battle = BossTests.Start(1955);
		List<Props_CatchAnimal> devices = battle.propsController.propsList.OfType<Props_CatchAnimal>().ToList();
		HeroTurn(battle, new Vector3(2, 2, 0)); // the knight at the device at (10, 8)
		Assert.True(devices[0].collised);
		HeroTurn(battle, new Vector3(2, 2, 0)); // the archer at the one at (14, 8)
		// The laser runs before the next hero's turn, so both are checked after it.
		BattleTests.WaitHeroTurn(battle);
		Assert.All(devices, d => Assert.False(d.collised));
		Assert.Single(battle.propsController.propsList.OfType<Props_AllRoundCannon>());
		Assert.Empty(failures);
	}

	/// <summary>
	/// Stage 1956 (its areas): a full SP circle the knight stops in fills every hero's SP and goes; a super attack up circle
	/// the archer stops in is used and goes; of a random healing circle and a pull circle (value 0.1) one comes out at a
	/// random place once the heroes move.
	/// </summary>
	[Fact]
	public void StageMagicCirclesActOnTheHeroesThatStopInThem()
	{
		TempSceneController battle = BossTests.Start(1956);
		List<MagicCircle> circles = battle.magicCircleController.magicCircleList;
		MagicCircle spFull = circles.OfType<MagicCircle_SP_Full>().Single(), attackUp = circles.OfType<MagicCircle_SuperAttackUp>().Single();
		Assert.True(spFull.showing && attackUp.showing);
		HeroTurn(battle, Nudge);
		BattleTests.WaitHeroTurn(battle);
		Assert.All(BossTests.Team(battle), h => Assert.Equal(h.mSuperSkillControl.maxSP, h.mSuperSkillControl.currentSP));
		Assert.False(spFull.showing);
		HeroTurn(battle, Nudge);
		BattleTests.WaitHeroTurn(battle);
		Assert.False(attackUp.showing);
		// one random circle out at a time: the healing one or the pull one
		Assert.True(circles.OfType<MagicCircle_RandomHealing>().Single().showing || circles.OfType<MagicCircle_Pull>().Single().gameObject.activeSelf);
		Assert.Empty(failures);
	}

	/// <summary>
	/// Stage 1957's "bomb" param (atk 100, range 4, round 1): a bomb comes out at a random place once the heroes' round
	/// ends; a hero that bumps it sets it off where it stops: every unit within its range (half the range plus a quarter of
	/// the unit's size) loses the bomb's attack, and the bomb goes.
	/// </summary>
	[Fact]
	public void StageBombComesOutEachRoundAndBlastsTheUnitsAroundIt()
	{
		TempSceneController battle = BossTests.Start(1957);
		Assert.Empty(battle.bombList);
		HeroTurn(battle, Nudge);
		BattleTests.WaitHeroTurn(battle);
		Bomb bomb = battle.bombList.Single();
		Assert.True(bomb.gameObject.activeSelf);
		// As floats, so the attack and range compare whatever their types.
		Assert.Equal(new[] { 100f, 4f }, new[] { (float)bomb.attack, (float)bomb.rangeFactor });
		Heros archer = BossTests.Team(battle)[1];
		bomb.transform.position = archer.transform.position + new Vector3(0, 2.5f, 0); // it came out at random: laid in the archer's way
		List<BattleObject> units = BossTests.Team(battle).Cast<BattleObject>().Concat(battle.monstersList).ToList();
		float[] hp = units.Select(u => (float)u.hP).ToArray();
		BattleTests.Flick(battle, archer.transform.position, archer.transform.position + Nudge);
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.HEROBOMBEND);
		// Read as it goes off: the bomb is gone from the list by the monsters' turn.
		Vector3 at = bomb.transform.position;
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERLOOP);
		// Range 4 reaches 2 + a quarter of the unit's size: a size of 2 gives 2.5. The Vector2
		// drops z.
		bool[] inRange = units.Select(u => Vector2.Distance(u.transform.position, at) <= 4 / 2f + u.coinSize / 4f).ToArray();
		Assert.True(inRange[1]);
		// Every unit in range loses exactly 100; the rest nothing.
		Assert.Equal(inRange.Select(i => i ? 100 : 0), units.Select((u, i) => (int)(hp[i] - u.hP)));
		Assert.DoesNotContain(bomb, battle.bombList);
		Assert.Empty(failures);
	}

	/// <summary>
	/// Stage 1958 (map Stage_Hazards, "spiked" param: damage 60, not always shown): the spike patch under the knight rises at
	/// the round's end and the knight, on it since the start, loses the param's damage; the archer flicked up runs into the
	/// trap (mTrapDamage 10) and stops on lava: it loses the trap's damage once and the lava's as it stops, then the lava's
	/// again at the round's end.
	/// </summary>
	[Fact]
	public void SpikesTrapAndLavaOfTheMapHurtTheUnitsOnThem()
	{
		TempSceneController battle = BossTests.Start(1958);
		List<Heros> team = BossTests.Team(battle);
		Obstacle_Spiked spikes = ObstacleControl.getInstance().responseObstacleList.OfType<Obstacle_Spiked>().Single();
		Assert.False(spikes.WriteData().showing);
		float knightHp = team[0].hP;
		HeroTurn(battle, Nudge);
		BattleTests.WaitHeroTurn(battle);
		Assert.True(spikes.WriteData().showing);
		// The knight stood on the patch the whole round and loses the param's 60.
		Assert.Equal(60, (int)(knightHp - team[0].hP));
		// The knight has had its turn and loses nothing; the archer loses the trap's 10 and the
		// lava's.
		Assert.Equal(new[] { 0, 10 + (int)Stage.LavaDamage }, HeroTurn(battle, Up).Take(2));
		float archerHp = team[1].hP;
		BattleTests.WaitHeroTurn(battle);
		Assert.Equal((int)Stage.LavaDamage, (int)(archerHp - team[1].hP));
		Assert.Empty(failures);
	}

	/// <summary>Stage 1958 left with its spike patch up (the app closed and opened again) and taken up again: the patch is up again.</summary>
	[Fact]
	public void SpikesUpWhenTheBattleWasLeftAreUpWhenItIsTakenUpAgain()
	{
		TempSceneController battle = BossTests.Start(1958);
		HeroTurn(battle, Nudge);
		BattleTests.WaitHeroTurn(battle);
		Assert.True(ObstacleControl.getInstance().responseObstacleList.OfType<Obstacle_Spiked>().Single().WriteData().showing);

		// Kept before the reset, so the new start reads the saved battle from the same place.
		string data = Application.persistentDataPath;
		Engine.Reset();
		Program.Setup(data);
		Engine.Start(Program.FirstScene);
		MainUIController menu = null;
		// The recover prompt shows the save was found.
		BattleTests.StepUntil(() => (menu = UnityEngine.Object.FindObjectOfType<MainUIController>()) != null && menu.uIAlertPopup.mainText.text == StringDefine.RECOVER_STAGE_DATA);
		// The right button takes the battle up again.
		menu.uIAlertPopup.rightButton.onClick.Invoke();
		BattleTests.StepUntil(() => TempSceneController.GetInstance() != null && TempSceneController.GetInstance().battleState == BattleProcess.BattleStates.ROUNDLOOP);
		BattleTests.WaitHeroTurn(TempSceneController.GetInstance());
		Assert.True(ObstacleControl.getInstance().responseObstacleList.OfType<Obstacle_Spiked>().Single().WriteData().showing);
		Assert.Empty(failures);
	}
}
