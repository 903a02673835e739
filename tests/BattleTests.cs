using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : PlayerTest
{
	/// <summary>
	/// xUnit builds a new instance of the class for every test, so the server is served afresh
	/// before each one.
	/// </summary>
	public BattleTests()
	{
		Serve();
	}

	/// <summary>Runs frames until done (the server answers in real time: up to 30 s).</summary>
	internal static void StepUntil(Func<bool> done, Func<string> state = null)
	{
		// The bound is wall-clock time, not frames: however many frames the server's answer takes,
		// the wait ends after 30 000 ms.
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && clock.ElapsedMilliseconds < 30000) Engine.Step();
		// The message, state() included, is built before Assert.True runs, so state is called on
		// success too and must not throw.
		Assert.True(done(), "timed out" + (state == null ? "" : ": " + state()));
	}

	/// <summary>
	/// The seeded player starts the game (cover page: log in, sync, main screen) and enters the stage as a user does: the
	/// main page's camp opens the adventure's islands (the stage's island tapped to the front, then again to open it),
	/// the stage tapped on its island, then on the team select this team (its place among the five) and the first
	/// partner, and the stage review's start (MainUIController.GoBattleScene → StageDataLoader.LoadStage); the server's
	/// stage comes back (START_GAME) and the MAN scene is loaded; the battle then runs up to its round loop. The partner
	/// (the first, or the one of that name) lends the battle's fifth hero (heroesList[4]). World 1, the hard one: the
	/// islands by night.
	/// </summary>
	internal static TempSceneController StartStage(int stageID = 1, int team = 2, int worldID = 0, string partner = null)
	{
		MainUIController main = LogIn();
		// Worlds 0 and 1 share the adventure's islands page; any other world skips the pages and
		// starts the battle directly.
		if (worldID > 1)
		{
			// a stage of another world than the adventure's (the minigame's, whose islands page the camp's test goes
			// through, or the tutorial's for a player past it): chosen as the team select's start does
			main.selectedWorldId = worldID;
			main.selectedStageId = stageID;
			// currentTeamId takes the team's id, while EnterStage matches lastTeam against the
			// team's place in the server's list.
			GlobalData.GetInstance().currentTeamId = team;
			main.GoBattleScene();
		}
		else
		{
			Assert.IsType<UIMainPage>(main.currentPageObject).onClickCamp(); // the main page's camp: the adventure's islands
			if (worldID == 1)
			{
				// The camp's fade has to be over before the page is switched to the night islands.
				StepUntil(() => !main.fading);
				main.uIIslandSelect.switchMode(); // the hard world: the islands by night
			}
			EnterStage(stageID, team, partner);
		}
		// GetInstance() is null while the scene loads, so it is checked before battleState is
		// read.
		StepUntil(() => TempSceneController.GetInstance() != null && TempSceneController.GetInstance().battleState == BattleProcess.BattleStates.ROUNDLOOP);
		return TempSceneController.GetInstance();
	}

	/// <summary>On the islands' page: the stage's island tapped (to the front, then open), the stage tapped, then on the team select this team and the partner, and the stage review's start.</summary>
	internal static void EnterStage(int stageID, int team = 2, string partner = null)
	{
		MainUIController main = Game.mainUIController;
		UIStageData stage = UIStageData.Get(stageID);
		// a hard chapter's island is its normal chapter's, by night
		UIChapterData chapter = main.isHardMode ? Game.runtimeData.db.mainStorys.Single(s => s.hardChapter?.chapterId == stage.chapterData.chapterId).normalChapter : stage.chapterData;
		UIIsland island = null;
		// The island is found by its label's text, so of two islands with the chapter's name the
		// first one found is taken.
		StepUntil(() => (island = UnityEngine.Object.FindObjectsOfType<UIIsland>().FirstOrDefault(i => i.nameLabel.text == chapter.chapterName)) != null && !main.fading);
		UIStage row = null;
		// The tap is repeated every 20 frames until the stage's row exists: the first tap only
		// brings the island to the front.
		StepUntil(() =>
		{
			island.onClickButton(); // to the front, then open
			Engine.Step(20);
			return (row = UnityEngine.Object.FindObjectsOfType<UIStage>().FirstOrDefault(s => s.stageId == stageID)) != null;
		});
		StepUntil(() =>
		{
			row.onClickButton(); // to the front, then chosen
			Engine.Step(20);
			return main.currentMainUICanvas is UISelectTeam_MainUICanvas && !main.fading;
		});

		UISelectTeam_MainUICanvas select = (UISelectTeam_MainUICanvas)main.currentMainUICanvas;
		// FindIndex gives -1 for a team that is not in the server's list.
		int place = ServerConnection.GetInstance().GetTeamList().FindIndex(t => t.teamId == team);
		StepUntil(() =>
		{
			// The check comes before the switch, so a team that is already selected is not
			// switched past.
			if (GlobalData.GetInstance().gameSetting.lastTeam == place) return true;
			select.SwitchTeamNext();
			Engine.Step(20);
			return false;
		});
		UISelectTeam_FriendList_ListViewObject lender = null;
		// Only FRIEND rows count; with no partner named, the first such row found lends the hero.
		StepUntil(() => (lender = UnityEngine.Object.FindObjectsOfType<UISelectTeam_FriendList_ListViewObject>().FirstOrDefault(
			o => o.getListViewData() is UISelectTeam_FriendList_ListViewData data && data.mode == UISelectTeam_FriendList_ListViewData.Mode.FRIEND
			&& (partner == null || data.friendNameText == partner))) != null);
		lender.OnClick();
		UIStageInfo_PopUp review = null;
		// The start button is pressed only once the popup is no longer busy.
		StepUntil(() => (review = UnityEngine.Object.FindObjectOfType<UIStageInfo_PopUp>()) != null && !review.isBusy);
		review.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button02.onClick.Invoke(); // start
	}

	/// <summary>The player's finger on the battle field: pressed at from, dragged to to, released (world positions).</summary>
	internal static void Flick(TempSceneController battle, Vector3 from, Vector3 to)
	{
		// Input is given in screen coordinates, so both world points go through the battle camera.
		Vector3 a = battle.mCamera.WorldToScreenPoint(from), b = battle.mCamera.WorldToScreenPoint(to);
		// Press, drag and release each get their own frame, so each is seen as a separate input.
		Input.SimulateMouse(a, true);
		Engine.Step();
		Input.SimulateMouse(b, true);
		Engine.Step();
		Input.SimulateMouse(b, false);
		Engine.Step();
	}

	/// <summary>The damage of one normal attack: attack squared over five times the defence, at most the attack, times the element's factor.</summary>
	static int NormalDamage(Coins from, Coins to, float elementFactor)
	{
		float atk = from.attack, def = to.defence;
		// With atk 100 and def 40: 10000 / 200 = 50, under the cap of 100, times 1.5 gives 75.
		// With def 10: 10000 / 50 = 200, capped at 100. The int cast truncates.
		return (int)(Mathf.Min(atk * atk / (5 * def), atk) * elementFactor);
	}

	internal static bool Ended(TempSceneController battle)
	{
		return battle.battleState == BattleProcess.BattleStates.WINGAME || battle.battleState == BattleProcess.BattleStates.LOSTGAME;
	}

	/// <summary>Waits for the current hero's turn to take input (or the battle's end).</summary>
	internal static void WaitHeroTurn(TempSceneController battle)
	{
		// Ended comes first, so a finished battle stops the wait. A hero's turn counts only once
		// input is enabled as well.
		StepUntil(() => Ended(battle) || (battle.battleState == BattleProcess.BattleStates.ROUNDLOOP && battle.roundState == BattleProcess.RoundStates.HEROSTART && battle.userInputController.isEnable()),
			() => battle.battleState + " " + battle.roundState);
	}

	[Fact]
	public void BattleFromTheServersStageIsWonByFlickingTheTeamAtTheMonsters()
	{
		TempSceneController battle = StartStage();
		// The first four slots are the team's own; the fifth belongs to the partner.
		Assert.Equal(2, battle.heroesList.Take(4).Count(h => h != null)); // team 2, and the partner's hero
		Assert.NotNull(battle.heroesList[4]);
		Assert.Equal(new[] { 501, 502 }, battle.getActiveMonsterList().Select(m => (int)m.characterID).OrderBy(n => n));

		// the leader (Forest Sage, wood, mage) is flicked at the water monster: it moves and hits it by the formula
		WaitHeroTurn(battle);
		Heros sage = battle.heroesList[(int)battle.currentHeroID];
		Monster water = battle.getActiveMonsterList().First(m => m.characterID == 501);
		// This is set before the flick, so no hit of the flick can be a critical one.
		sage.statusCriFactor = -100; // no critical hit: the grouped damage test has it
		float hp = water.hP;
		Vector3 start = sage.transform.position;
		Flick(battle, start, start + (water.transform.position - start).normalized * 3);
		StepUntil(() => battle.roundState == BattleProcess.RoundStates.MONSTERLOOP);
		Assert.NotEqual(start, sage.transform.position);
		// n hits of the formula's damage (water is weak to wood: x1.5), then a combo of n >= 2 adds n% of them
		int perHit = NormalDamage(sage, water, 1.5f);
		// With perHit 75: one hit gives 75; two give 150 + (int)(300 / 100f) = 153; three give 225
		// + (int)6.75 = 231. Up to six hits are accepted.
		var byHits = Enumerable.Range(1, 6).Select(n => n * perHit + (n >= 2 ? (int)(n * perHit * n / 100f) : 0));
		Assert.Contains((int)(hp - water.hP), byHits);

		// the round goes on, hero after hero (each flicked at the nearest monster), the monsters acting between
		// them, until both waves are cleared; on the way the monsters hit the team
		float teamHp = battle.heroesList.Where(h => h != null).Sum(h => (float)h.hP);
		bool teamHit = false;
		var flicked = new HashSet<Heros> { sage };
		// The 40-turn bound makes a battle that never ends fail on the asserts below instead of
		// looping on.
		for (int turn = 0; turn < 40 && !Ended(battle); turn++)
		{
			WaitHeroTurn(battle);
			// The total is compared with the one taken before the loop, the partner's hero
			// included.
			teamHit |= battle.heroesList.Where(h => h != null).Sum(h => (float)h.hP) < teamHp;
			// WaitHeroTurn also returns when the battle ends, so there may be no current hero.
			if (Ended(battle)) break;
			Heros hero = battle.heroesList[(int)battle.currentHeroID];
			flicked.Add(hero);
			Monster target = battle.getActiveMonsterList().OrderBy(m => Vector3.Distance(m.transform.position, hero.transform.position)).First();
			Flick(battle, hero.transform.position, hero.transform.position + (target.transform.position - hero.transform.position).normalized * 3);
			// This waits until the flick has taken the round out of HEROSTART before the next turn
			// is awaited.
			StepUntil(() => battle.roundState != BattleProcess.RoundStates.HEROSTART || Ended(battle));
		}
		Assert.True(teamHit);
		// The leader, the team's other hero and the partner's hero.
		Assert.Equal(3, flicked.Count); // the team and the partner
		Assert.Equal(BattleProcess.BattleStates.WINGAME, battle.battleState);
		Assert.Equal(2, (int)battle.wave);

		// the match result is built for the server: every monster of both waves dead, the main objective won
		MatchResultServerData result = GlobalData.GetInstance().matchResultServerData;
		Assert.Equal(3, result.monsters.Count(m => m.status == MatchResultMonsterServerData.MonsterStatus.DEAD));
		Assert.Equal(BattleDefine.BattleResultType.WIN, result.objectives.Single().status);
		ServerConnection.GetInstance().SubmitMatchResult(result);
		StepUntil(() => server.Received.Any(r => r.endpoint == "stage" && r.action == "result"));
		Assert.Equal(result.userStageID, (int)server.Received.Last(r => r.action == "result").body["userStageID"]);
	}

	[Fact]
	public void DamageIsAttackSquaredOverDefenceWithTheElementsAndCriticalHits()
	{
		TempSceneController battle = StartStage();
		Heros sage = battle.heroesList[0]; // wood
		Monster water = battle.monstersList.First(m => m.characterID == 501), fire = battle.monstersList.First(m => m.characterID == 502);
		Func<Monster, int> hit = target =>
		{
			float hp = target.hP;
			sage.ReportDoDamageOn(target, sage, 1, true);
			return (int)(hp - target.hP);
		};

		sage.statusCriFactor = -100; // never a critical hit
		Assert.Equal(NormalDamage(sage, water, 1.5f), hit(water)); // wood beats water
		Assert.Equal(NormalDamage(sage, fire, 0.5f), hit(fire)); // fire resists wood
		sage.statusCriFactor = 100; // always a critical hit: times the critical damage
		float atk = sage.attack;
		// Critical damage multiplies the capped damage before the element's factor is applied, and
		// the product is truncated once.
		Assert.Equal((int)(Mathf.Min(atk * atk / (5 * water.defence), atk) * sage.criticalDamage * 1.5f), hit(water));
	}

	[Fact]
	public void BattleIsLostWhenTheMonstersFellEveryHero()
	{
		// stage 2: one giant the team can't hurt, which strikes whoever comes in its reach
		TempSceneController battle = StartStage(2);
		for (int turn = 0; turn < 20 && !Ended(battle); turn++)
		{
			WaitHeroTurn(battle);
			if (Ended(battle)) break;
			Heros hero = battle.heroesList[(int)battle.currentHeroID];
			Vector3 giant = battle.monstersList[0].transform.position;
			// A flick of 2 units, shorter than the 3 used in the won battle.
			Flick(battle, hero.transform.position, hero.transform.position + (giant - hero.transform.position).normalized * 2);
			StepUntil(() => battle.roundState != BattleProcess.RoundStates.HEROSTART || Ended(battle));
		}
		Assert.Equal(BattleProcess.BattleStates.LOSTGAME, battle.battleState);
		Assert.All(battle.heroesList.Where(h => h != null), h => Assert.True(h.isDie()));

		// the player does not continue: the lost match goes to the server
		StepUntil(() => battle.battleUIController.battleContinue.gameObject.activeSelf);
		battle.battleUIController.notContinue();
		StepUntil(() => server.Received.Any(r => r.action == "result"));
		// The first objective's status is compared as an int on both sides.
		Assert.Equal((int)BattleDefine.BattleResultType.LOSE, (int)server.Received.Single(r => r.action == "result").body["objectives"][0]["status"]);

		// the app closed and opened again: the main screen, the lost battle not offered back
		StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && Game.mainUIController != null);
		// The data path is read before Reset, so the restarted program finds the same saved data.
		string data = Application.persistentDataPath;
		Engine.Reset();
		Program.Setup(data);
		Engine.Start(Program.FirstScene);
		MainUIController menu = null;
		// The wait also ends on an alert with text, so a recovery alert is caught by the asserts
		// instead of running out the clock.
		StepUntil(() => (menu = UnityEngine.Object.FindObjectOfType<MainUIController>()) != null && (menu.currentPage == MainUIController.MainUIPage.MAIN || !string.IsNullOrEmpty(menu.uIAlertPopup.mainText.text)));
		Assert.NotEqual(StringDefine.RECOVER_STAGE_DATA, menu.uIAlertPopup.mainText.text);
		Assert.Equal(MainUIController.MainUIPage.MAIN, menu.currentPage);
	}
}
