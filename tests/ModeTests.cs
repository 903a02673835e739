using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game modes beside the stages' battles: the minigame, practice mode and the tutorials.</summary>
public class ModeTests : PlayerTest
{
	public ModeTests()
	{
		// every test here plays against the seed's server; a test that needs changed tables calls
		// Serve again, which restarts it
		Serve();
	}

	/// <summary>
	/// The finger flicks the hero to stop at this point: on this stage's grass a drag of length L carries the hero
	/// about 1.4 L + 0.2 L² (measured), so the drag is the root of that for the distance.
	/// </summary>
	static void FlickTo(TempSceneController battle, Heros hero, Vector3 to)
	{
		Engine.Step(); // the turn's first frame takes no touch yet
		Vector3 from = hero.transform.position;
		// the hero's own z, so only x and y count in the distance
		to.z = from.z;
		float distance = Vector3.Distance(from, to);
		// the positive root of 0.2 L² + 1.4 L − d = 0; for d = 6: √(1.96 + 4.8) = 2.6, (2.6 − 1.4)
		// / 0.4 = 3, and 1.4·3 + 0.2·9 = 6
		float drag = (-1.4f + Mathf.Sqrt(1.96f + 0.8f * distance)) / 0.4f;
		BattleTests.Flick(battle, from, from + (to - from).normalized * drag);
	}

	static void Click(string name)
	{
		// Single fails when no button or more than one has the name, so a click never lands on
		// another button
		UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().Single(b => b.name == name).onClick.Invoke();
	}

	/// <summary>Whether the hero at this point stands in the circle (its center x, y and its size z), as the minigame counts it.</summary>
	static bool InCircle(Heros hero, Vector3 at, Vector3 circle, float margin = 0f)
	{
		// Vector2.Distance drops z, so the size kept in circle.z takes no part in the distance;
		// with mSize 2 and size 3 a stop within 0.5 + 1.5 = 2 counts
		return hero.mSize / 4f + circle.z / 2f + margin > Vector2.Distance(at, circle);
	}

	static void WaitThrowScored(MinigameSceneController game, int throws)
	{
		// the last throw can end in the result popup, so that ends the wait too; otherwise the
		// throw's score slot is filled and the next turn takes input
		BattleTests.StepUntil(() => game.resultPopup.gameObject.activeSelf
			|| (game.hud.scoreTextList[throws - 1].text != "" && game.roundState == BattleProcess.RoundStates.HEROSTART && game.userInputController.isEnable()));
	}

	[Fact]
	public void MinigameScoresTheCircleTheHeroStopsInAndTheServerGivesTheRewards()
	{
		// the minigame world's stage, chosen as a stage is: the Minigame scene, the target total of the reward table
		var game = Assert.IsType<MinigameSceneController>(BattleTests.StartStage(2101, worldID: 2101));
		Assert.Equal(ScreenId.MINI_GAME, Engine.ActiveScene);
		// the target total, 15, which the bonus below is checked against
		Assert.Equal("15", game.hud.targetScoreText.text);
		BattleTests.StepUntil(() => game.rewardPopup.gameObject.activeSelf);
		Assert.Equal("15", game.rewardPopup.bonusPoint.text);
		Click("Back");
		Engine.Step(60); // the hero appears (its spawn effect) and the camera frames the circles
		Heros hero = game.heroesList[0];

		// each round shows 3 circles with points 1 to 9; the hero stopped in one scores its points, else 0
		var scores = new List<int>();
		for (int round = 0; round < 3; round++)
		{
			BattleTests.WaitHeroTurn(game);
			// each circle as its center x, y and its size in z, the form InCircle takes
			Vector3[] circles = game.moveCheck.Select(c => new Vector3(c.position.x, c.position.y, c.localScale.x)).ToArray();
			int[] points = game.pointTextController.Select(p => (int)p.getPoint()).ToArray();
			// three different points, so the best circle below is a single one
			Assert.Equal(3, points.Distinct().Count());
			Assert.All(points, p => Assert.InRange(p, 1, 9));
			if (round == 1)
			{
				// the miss: a short flick to where no circle is
				Vector3 at = hero.transform.position;
				// the 8 points one unit away at 45° steps; the first inside 1..19 on both axes and
				// half a unit clear of every circle. First throws if none is
				Vector3 miss = Enumerable.Range(0, 8).Select(i => at + Quaternion.Euler(0, 0, 45 * i) * new Vector3(1, 0, 0))
					.First(p => p.x > 1 && p.x < 19 && p.y > 1 && p.y < 19 && !circles.Any(c => InCircle(hero, p, c, 0.5f)));
				FlickTo(game, hero, miss);
				WaitThrowScored(game, round + 1);
				Assert.DoesNotContain(circles, c => InCircle(hero, hero.transform.position, c));
				scores.Add(0);
			}
			else
			{
				// the circle of the most points
				int best = Array.IndexOf(points, points.Max());
				FlickTo(game, hero, new Vector3(circles[best].x, circles[best].y, 0));
				WaitThrowScored(game, round + 1);
				Assert.True(InCircle(hero, hero.transform.position, circles[best]));
				scores.Add(points[best]);
			}
			// the hud shows each throw's points so far, a miss as "0"
			Assert.Equal(scores.Select(s => s.ToString()), game.hud.scoreTextList.Take(round + 1).Select(t => t.text));
		}

		// after 3 throws the result: each throw's points, their total, the bonus told when they reach the target
		BattleTests.StepUntil(() => game.resultPopup.gameObject.activeSelf);
		int total = scores.Sum();
		// 15 is the target the hud showed
		bool bonus = total == 15;
		Assert.Equal(scores.Select(s => s.ToString()), game.resultPopup.scoreList.Select(t => t.text));
		Assert.Equal(total.ToString(), game.resultPopup.totalScoreText.text);
		Assert.Equal(Translate.T(bonus ? "MINIGAME_REWARD_POPUP_DESCRIPTION_BONUS" : "MINIGAME_REWARD_POPUP_DESCRIPTION", "15", total.ToString()), game.resultPopup.headerText.text);

		// closing it ends the game: the points go to the server, which gives each point value's reward (100 coins a
		// point, 10 for a miss) and the bonus (5 diamonds) when they add up to the target
		int money = DB.GetInstance().getUser().money, diamond = DB.GetInstance().getUser().diamond;
		Click("OK");
		// the request is waited for first, then the synced money, since the rewards are read from
		// the user after the server answers
		BattleTests.StepUntil(() => server.Received.Any(r => r.action == "result"));
		Assert.Equal(scores, server.Received.Single(r => r.action == "result").body["gamePoint"].AsArray().Select(n => (int)n));
		BattleTests.StepUntil(() => DB.GetInstance().getUser().money != money);
		// a miss gives 10, a point value p gives 100 p: throws 9, 0, 7 give 900 + 10 + 700 = 1610
		Assert.Equal(money + scores.Sum(s => s == 0 ? 10 : 100 * s), DB.GetInstance().getUser().money);
		Assert.Equal(diamond + (bonus ? 5 : 0), DB.GetInstance().getUser().diamond);
	}

	[Theory]
	[InlineData(new[] { 9, 6, 0 }, 900 + 600 + 10, 5)] // 15 points: the target, so the bonus too
	[InlineData(new[] { 1, 2, 3 }, 100 + 200 + 300, 0)]
	[InlineData(new[] { 0, 0, 0 }, 30, 0)]
	public void MinigamePointsGiveTheirRewardsAndTheTargetTotalTheBonus(int[] points, int coins, int diamonds)
	{
		MinigameSceneController game = Assert.IsType<MinigameSceneController>(BattleTests.StartStage(2101, worldID: 2101));
		int money = DB.GetInstance().getUser().money, diamond = DB.GetInstance().getUser().diamond;
		// the points on GlobalData's match result are set to the case's and it is submitted with
		// them, so the server rewards exactly these points
		game.submitToServer(true);
		MatchResultServerData result = GlobalData.GetInstance().matchResultServerData;
		result.gamePoint = points.ToList();
		ServerConnection.GetInstance().SubmitMatchResult(result);
		// the money always changes: even three misses give 30
		BattleTests.StepUntil(() => DB.GetInstance().getUser().money != money);
		Assert.Equal(money + coins, DB.GetInstance().getUser().money);
		Assert.Equal(diamond + diamonds, DB.GetInstance().getUser().diamond);
	}

	[Fact]
	public void PracticeModeMovesItsCircleWhenTheHeroStopsInItAndItsExitSendsNothing()
	{
		// the main page's practice button
		Assert.IsType<UIMainPage>(LogIn().currentPageObject).onClickPracticeModeButton();
		// ROUNDLOOP: the practice battle has begun
		BattleTests.StepUntil(() => TempSceneController.GetInstance() is PracticeModeSceneController p && p.battleState == BattleProcess.BattleStates.ROUNDLOOP);

		// the stage built in code: one hero (小植) and no monster, one circle on the field
		var practice = (PracticeModeSceneController)TempSceneController.GetInstance();
		Assert.Equal(ScreenId.PRACTICE_MODE, Engine.ActiveScene);
		// the hero list can hold empty slots; exactly one is set
		Heros hero = Assert.Single(practice.heroesList, h => h != null);
		Assert.Equal(1, (int)hero.characterID);
		Assert.Empty(practice.monstersList);
		Assert.True(practice.moveCheck1.gameObject.activeSelf);

		// a short flick away from the circle: it stays where it is
		BattleTests.WaitHeroTurn(practice);
		Vector3 circle = practice.moveCheck1.position, at = hero.transform.position;
		// half a unit straight away from the circle's center
		FlickTo(practice, hero, at + (at - circle).normalized * 0.5f);
		BattleTests.StepUntil(() => practice.roundState == BattleProcess.RoundStates.HEROSTART && practice.userInputController.isEnable());
		// the stop rule of InCircle written out: outside the circle
		Assert.True(Vector2.Distance(hero.transform.position, circle) > hero.mSize / 4f + practice.moveCheck1.localScale.x / 2f);
		Assert.Equal(circle, practice.moveCheck1.position);

		// the hero flicked into it: the next round has a new circle elsewhere, again and again
		for (int round = 0; round < 2; round++)
		{
			BattleTests.WaitHeroTurn(practice);
			// read anew each round, since a hit moves it
			circle = practice.moveCheck1.position;
			FlickTo(practice, hero, circle);
			BattleTests.StepUntil(() => practice.roundState == BattleProcess.RoundStates.HEROSTART && practice.userInputController.isEnable());
			Assert.True(Vector2.Distance(hero.transform.position, circle) < hero.mSize / 4f + practice.moveCheck1.localScale.x / 2f);
			// the circle moved
			Assert.NotEqual(circle, practice.moveCheck1.position);
			Assert.True(practice.moveCheck1.gameObject.activeSelf);
		}

		// its exit goes back to the main screen's main page; the practice sent the server nothing
		practice.battleUIController.onClickPracticeExit();
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && Game.mainUIController?.currentPageObject is UIMainPage);
		Assert.DoesNotContain(server.Received, r => r.endpoint == "stage");
	}

	/// <summary>The classroom's page turned: the next button, as the player's finger taps it.</summary>
	static void NextPage(NewTutorialLivClassroom classroom)
	{
		classroom.nextButton.onClick.Invoke();
	}

	/// <summary>Waits for the hero's turn with each classroom shown on the way turned to its end.</summary>
	static void WaitHeroTurnThroughClassroom(NewTutorialSceneController tutorial, List<string> pagesSeen)
	{
		// taps through every classroom page met on the way and records its page and title text,
		// e.g. "2/2 " then the title
		BattleTests.StepUntil(() =>
		{
			if (tutorial.classRoom.gameObject.activeSelf)
			{
				pagesSeen.Add(tutorial.classRoom.pageText.text + " " + tutorial.classRoom.titleText.text);
				NextPage(tutorial.classRoom);
			}
			// the wait also ends when the battle is over, so a win on the last turn does not stall
			// it
			return BattleTests.Ended(tutorial) || (tutorial.battleState == BattleProcess.BattleStates.ROUNDLOOP && tutorial.roundState == BattleProcess.RoundStates.HEROSTART && tutorial.userInputController.isEnable());
		}, () => tutorial.battleState + " " + tutorial.roundState);
	}

	[Fact]
	public void NewPlayerGoesToTheTutorialHomeAndTheTutorialStageTeachesWithItsClassroomPages()
	{
		// a new player registers: the server's new account has the tutorial ahead, so the home page is the tutorial's,
		// its adventure button the tutorial world's first chapter
		Engine.Start(Program.FirstScene);
		// no id or secret saved (the fixture deleted PlayerPrefs); the account form is waited for
		BattleTests.StepUntil(() => UnityEngine.Object.FindObjectOfType<UICreateAccount>() != null);
		UnityEngine.Object.FindObjectOfType<UICreateAccount>().nameField.text = "Ann";
		Click("OK");
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && UIController.getInstance() is MainUIController);
		MainUIController main = (MainUIController)UIController.getInstance();
		// !fading: the home page's switch has finished before it is read
		BattleTests.StepUntil(() => main.currentMainUICanvas is UIHomeTutorial_MainUICanvas && !main.fading);
		Assert.Equal(MainUIController.MainUIPage.HOME_TUTORIAL, main.currentPage);
		Assert.Equal(TutorialState.BASIC_TUTORIAL, Game.tutorial.state);
		var home = (UIHomeTutorial_MainUICanvas)main.currentMainUICanvas;
		Assert.True(home.adventureButton.gameObject.activeSelf && home.adventureButton.button.interactable);
		Assert.Equal((int)World.WorldID.TUTORIAL_MODE, Game.runtimeData.db.tutorialWorld.worldId);
		Assert.Equal(2100, Game.runtimeData.db.tutorialWorld.GetAvailableChapters()[0].chapterId);

		// one tutorial stage open: the NPC's first dialogue, a tap on each line once typed, then the pointer
		UIDialogData dialog = Game.runtimeData.db.uiDialogueTable.FindByKey(1);
		UIDialoguePopup popup = null;
		BattleTests.StepUntil(() => (popup = UnityEngine.Object.FindObjectOfType<UIDialoguePopup>()) != null);
		foreach (string line in dialog.messages)
		{
			// a line is tapped only once fully typed, its next arrow shown
			BattleTests.StepUntil(() => popup.dialogueLabel.text == line && popup.nextArrowGO.activeSelf, () => popup.dialogueLabel.text);
			popup.OnClicked_BackButton();
		}
		// the popup is destroyed after the last line
		BattleTests.StepUntil(() => popup == null && home.pointerGO.activeSelf);

		// its first stage (a stage of the tutorial world, on the islands' page in its tutorial form) plays in the tutorial scene
		home.adventureButton.OnClicked();
		BattleTests.StepUntil(() => main.currentPage == MainUIController.MainUIPage.STAGE_SELECTION_TUTORIAL && !main.fading);
		BattleTests.EnterStage(2100);
		BattleTests.StepUntil(() => TempSceneController.GetInstance() is NewTutorialSceneController);
		var tutorial = (NewTutorialSceneController)TempSceneController.GetInstance();
		Assert.Equal(ScreenId.NEWTUTORIAL, Engine.ActiveScene);

		// Liv's classroom before the first wave: the stage's tutorial pages up to its second wave's (the first of 2);
		// the battle waits for it to be closed
		BattleTests.StepUntil(() => tutorial.classRoom.gameObject.activeSelf);
		Assert.Equal("1/2", tutorial.classRoom.pageText.text);
		Assert.Equal(TutorialTitle(2100), tutorial.classRoom.titleText.text);
		// 30 frames with the classroom open: the battle still waits in SHOWOBJECTIVE
		Engine.Step(30);
		Assert.Equal(BattleProcess.BattleStates.SHOWOBJECTIVE, tutorial.battleState);
		NextPage(tutorial.classRoom);
		// one tap closes it, since page 1 is the only one before the first wave
		Assert.False(tutorial.classRoom.gameObject.activeSelf);

		// the battle: each hero flicked at the nearest monster; entering the second wave shows its page (2 of 2)
		var pagesSeen = new List<string>();
		// at most 30 turns, so a stuck battle fails the win assert instead of looping on
		for (int turn = 0; turn < 30 && !BattleTests.Ended(tutorial); turn++)
		{
			WaitHeroTurnThroughClassroom(tutorial, pagesSeen);
			if (BattleTests.Ended(tutorial)) break;
			Heros hero = tutorial.heroesList[(int)tutorial.currentHeroID];
			Monster target = tutorial.getActiveMonsterList().OrderBy(m => Vector3.Distance(m.transform.position, hero.transform.position)).First();
			// a drag of 3 units toward the nearest monster
			BattleTests.Flick(tutorial, hero.transform.position, hero.transform.position + (target.transform.position - hero.transform.position).normalized * 3);
			BattleTests.StepUntil(() => tutorial.roundState != BattleProcess.RoundStates.HEROSTART || BattleTests.Ended(tutorial));
		}
		Assert.Equal(BattleProcess.BattleStates.WINGAME, tutorial.battleState);
		// during the battle only the second wave's page shows, once
		Assert.Equal(new[] { "2/2 " + TutorialTitle(2101) }, pagesSeen);

		// the won tutorial stage goes to the server as any stage's result
		BattleTests.StepUntil(() => server.Received.Any(r => r.action == "result"));
		var result = server.Received.Single(r => r.action == "result").body;
		Assert.Equal(2100, (int)result["stageID"]);
		Assert.Equal((int)BattleDefine.BattleResultType.WIN, (int)result["objectives"][0]["status"]);

		// the clear opens stage 2102 (already rated): every stage of the tutorial world cleared, the player is to draw a card next
		BattleTests.StepUntil(() => Game.tutorial.state == TutorialState.DRAW_CARD);
		Assert.Equal(new[] { 2102 }, Game.runtimeData.db.stageTable.GetNewStages().Select(s => s.stageId));
		// passTutorial 1: the tutorial world is behind; the first draw raises it to 2
		Assert.Equal(1, DB.GetInstance().getUser().passTutorial);
	}

	[Fact]
	public void APlayerToDrawACardHasOnlyTheGachaOpenAndTheirFirstDrawPassesTheTutorial()
	{
		// the seeded player, with the tutorial world's stages behind them and the card to draw ahead
		Serve(tables => tables["user"]["data"][0]["passTutorial"] = 1);
		PlayerPrefs.SetInt("UserId", 1001);
		PlayerPrefs.SetString("Secret", "seed-secret-1001");
		Engine.Start(ScreenId.COVER_PAGE);
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && UIController.getInstance() is MainUIController);
		MainUIController main = (MainUIController)UIController.getInstance();
		BattleTests.StepUntil(() => main.currentMainUICanvas is UIHomeTutorial_MainUICanvas && !main.fading);

		// the home page is the tutorial's; of the bottom bar only the gacha takes a tap, and it opens the gacha
		Assert.Equal(TutorialState.DRAW_CARD, Game.tutorial.state);
		// only the fourth button, index 3, takes a tap
		Assert.Equal(new[] { false, false, false, true, false, false }, main.menuButtons.Select(b => b.GetComponent<UnityEngine.UI.Button>().interactable));
		main.menuButtons[3].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		BattleTests.StepUntil(() => main.currentPage == MainUIController.MainUIPage.GACHA_TUTORIAL && !main.fading);
		UIGacha gacha = Assert.IsType<UIGacha>(main.currentPageObject);

		// the draw: the server's answer passes the tutorial, and the menu is the full one again
		GachaSlot draw = null;
		BattleTests.StepUntil(() => (draw = gacha.gachaSlotList.FirstOrDefault(s => s.gameObject.activeSelf)) != null);
		draw.onClickBuy(1);
		// the alert's right button confirms the purchase
		main.uIAlertPopup.OnClickRightButton();
		BattleTests.StepUntil(() => server.Received.Any(r => r.action == "draw") && Game.tutorial.state == TutorialState.NONE);
		Assert.Equal(2, DB.GetInstance().getUser().passTutorial);
		BattleTests.StepUntil(() => main.currentPage == MainUIController.MainUIPage.GACHAPAGE && !main.fading); // the tree shows the card drawn
		Assert.All(main.menuButtons, b => Assert.True(b.GetComponent<UnityEngine.UI.Button>().interactable));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ALostTutorialStageOffersToRetryItOrGiveUp(bool retry)
	{
		// a tutorial stage already cleared (rated): no classroom before the battle; 2102, open as the clear of 2100 opens it
		Serve(tables =>
		{
			var locked = tables["lockedStage"]["data"].AsArray();
			// Single: the seed must hold 2102 exactly once among the locked stages
			var giant = locked.Single(s => (int)s["stageID"] == 2102);
			// removed first: a JsonNode that still has a parent array cannot be added to another,
			// the add throws
			locked.Remove(giant);
			tables["stage"]["data"].AsArray().Add(giant);
		});
		var tutorial = Assert.IsType<NewTutorialSceneController>(BattleTests.StartStage(2102, worldID: 3));
		Assert.False(tutorial.classRoom.gameObject.activeSelf);

		// its giant fells every hero: the retry classroom shows the stage's tips
		for (int turn = 0; turn < 20 && !BattleTests.Ended(tutorial); turn++)
		{
			BattleTests.WaitHeroTurn(tutorial);
			if (BattleTests.Ended(tutorial)) break;
			Heros hero = tutorial.heroesList[(int)tutorial.currentHeroID];
			Vector3 giant = tutorial.monstersList[0].transform.position;
			// a drag of 2 units toward the giant
			BattleTests.Flick(tutorial, hero.transform.position, hero.transform.position + (giant - hero.transform.position).normalized * 2);
			BattleTests.StepUntil(() => tutorial.roundState != BattleProcess.RoundStates.HEROSTART || BattleTests.Ended(tutorial));
		}
		Assert.Equal(BattleProcess.BattleStates.LOSTGAME, tutorial.battleState);
		BattleTests.StepUntil(() => tutorial.retryClassRoom.gameObject.activeSelf);
		Assert.Equal(TutorialTitle(2102), tutorial.retryClassRoom.tipsText.text);

		if (retry)
		{
			// retry: the same stage again in a new tutorial scene, its heroes whole, nothing sent to the server
			tutorial.retryClassRoom.retryButton.onClick.Invoke();
			// again != tutorial: a new controller, not the lost one
			BattleTests.StepUntil(() => TempSceneController.GetInstance() is NewTutorialSceneController again && again != tutorial
				&& again.battleState == BattleProcess.BattleStates.ROUNDLOOP);
			TempSceneController again2 = TempSceneController.GetInstance();
			Assert.Equal(2102, again2.gameData.stageInfo.stageID);
			Assert.All(again2.heroesList.Where(h => h != null), h => Assert.Equal(h.maxHP, h.hP));
			// one "new" request in all: the first start's; the retry sent none
			Assert.Single(server.Received, r => r.action == "new");
			Assert.DoesNotContain(server.Received, r => r.action == "result");
		}
		else
		{
			// give up: the lost match goes to the server
			tutorial.retryClassRoom.giveupButton.onClick.Invoke();
			BattleTests.StepUntil(() => server.Received.Any(r => r.action == "result"));
			Assert.Equal((int)BattleDefine.BattleResultType.LOSE, (int)server.Received.Single(r => r.action == "result").body["objectives"][0]["status"]);
		}
	}

	/// <summary>A tutorial page's title as the tutorial file has it, translated.</summary>
	static string TutorialTitle(int id)
	{
		// the tutorial file's name carries the connection's suffix; the page is found by id and
		// its title translated
		var pages = (List<object>)MiniJSON.Json.Deserialize(DLC.Loader.GetJsonText("tutorial" + ServerConnection.GetInstance().GetSuffix()));
		return StringDefine.Translate(pages.Select(p => TutorialData.Parse((Dictionary<string, object>)p)).Single(t => t.id == id).title);
	}
}
