using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The battle's HUD (hero icons, info card, leader skill, HP bars), its items and the revive ticket, the pause menu and
/// giving up, continuing a lost battle, the result page's flows, and a battle left mid-way taken up again. The stages
/// are the seed's chapter 2000 (team 5: Leaf Ranger, wood, leader; River Guard, water).
/// </summary>
public class BattleHudTests : PlayerTest
{
	/// <summary>
	/// Read on every use, so after a restart or login it gives whatever profile GlobalData holds
	/// then.
	/// </summary>
	static PlayerProfile Profile { get { return GlobalData.GetInstance().playerProfile; } }

	/// <summary>The seed's player row.</summary>
	static JsonObject Player(JsonObject tables) { return tables["user"]["data"][0].AsObject(); }

	/// <summary>The current hero flicked at the nearest monster; back when it has moved.</summary>
	static void FlickAtNearest(TempSceneController battle)
	{
		Heros hero = battle.heroesList[(int)battle.currentHeroID];
		// First throws if no monster is active, so this is only called while the wave has one.
		Monster target = battle.getActiveMonsterList().OrderBy(m => Vector3.Distance(m.transform.position, hero.transform.position)).First();
		// The flick is always 3 units long, whatever the distance, pointed at the target: a
		// monster 10 units straight up ends the flick 3 units straight up.
		BattleTests.Flick(battle, hero.transform.position, hero.transform.position + (target.transform.position - hero.transform.position).normalized * 3);
		// Also stops once the battle has ended, so the last flick doesn't wait on a state change
		// that may not come.
		BattleTests.StepUntil(() => battle.roundState != BattleProcess.RoundStates.HEROSTART || BattleTests.Ended(battle));
	}

	static void Win(TempSceneController battle)
	{
		// At most 40 turns, so a stage that can't be won ends in the failing assert, not an
		// endless loop.
		for (int turn = 0; turn < 40 && !BattleTests.Ended(battle); turn++)
		{
			BattleTests.WaitHeroTurn(battle);
			// Checked again after the wait, as the monsters' turn may have ended the battle.
			if (!BattleTests.Ended(battle)) FlickAtNearest(battle);
		}
		Assert.Equal(BattleProcess.BattleStates.WINGAME, battle.battleState);
	}

	/// <summary>The finger pressed on a hero icon's screen point, held there that long (a tap, or a hold from half a second) and lifted.</summary>
	static void Touch(BattleHeroIcon icon, float holdTime)
	{
		Vector3 at = BattleUIController.getInstance().mCamera.WorldToScreenPoint(icon.holdButton.transform.position);
		Input.SimulateMouse(at, true);
		// Always at least one step, so even a zero hold has the press seen before the release; the
		// rest is the hold in whole frames, e.g. 0.6 s at a 1/60 s frame step gives 1 + 36 = 37
		// steps.
		Engine.Step(1 + Mathf.RoundToInt(holdTime / Time.FrameStep));
		Input.SimulateMouse(at, false);
		// One step after the release, so it is handled before the caller's asserts.
		Engine.Step();
	}

	/// <summary>The popup of this type once it has popped up (its buttons answer).</summary>
	internal static T Popped<T>() where T : MainUIPopUp
	{
		T popup = null;
		// The assignment inside the condition keeps the found popup; one still scaling in or busy
		// is waited out, not returned.
		BattleTests.StepUntil(() => (popup = UnityEngine.Object.FindObjectOfType<T>()) != null && !popup.isBusy && popup.mainContent_T.localScale.x >= 1f);
		return popup;
	}

	static string Text(Component panel, string name)
	{
		return panel.GetComponentsInChildren<Text>().First(t => t.name == name).text;
	}

	/// <summary>A tap on the panel's button of that name (none if the button is off).</summary>
	static void Tap(Component panel, string name)
	{
		panel.GetComponentsInChildren<Button>().First(b => b.name == name).OnPointerClick(null);
	}

	[Fact]
	public void HudShowsTheTeamItsCardsAndTheHeroesTurns()
	{
		Serve();
		TempSceneController battle = BattleTests.StartStage(1, 5);
		BattleTests.WaitHeroTurn(battle);
		BattleUIController ui = battle.battleUIController;
		var icons = ui.battleHeroIconList;
		// an icon a hero of the team (and the partner's, the fifth), the empty places marked empty
		Assert.Equal(battle.heroesList.Take(5).Select(h => h != null), icons.Select(i => i.haveObject.activeSelf));
		Assert.Equal(battle.heroesList.Take(5).Select(h => h == null), icons.Select(i => i.emptyObject.activeSelf));
		Assert.True(icons[0].leaderObject.activeSelf);
		Assert.Equal("1/2", ui.hud.waveText.text);

		// a tap on the second icon makes its hero the current one, a tap on the first gives the turn back
		Touch(icons[1], 0.1f);
		Assert.Equal(1, (int)battle.currentHeroID);
		Touch(icons[0], 0.1f);
		Assert.Equal(0, (int)battle.currentHeroID);

		// holding the first icon shows its hero's card, which stays when the finger is lifted: the wood leader's ATK is raised
		// 10% by its own leader skill (wood +10%)
		Touch(icons[0], 0.6f);
		Assert.Equal(BattleUIController.BattleUIFlow.INFO, ui.battleUIFlow);
		BattleHeroInfo card = ui.battleInfoController.GetComponentsInChildren<BattleHeroInfo>().First();
		Assert.Equal(ServerConnection.GetInstance().GetHeroById(2050).translatedName, card.nameLabel.text);
		Assert.Equal("800/800", Text(card, "hpLabel"));
		// The cast truncates: 1.1f is a little over 1.1, so 320 * 1.1f is a hair above 352 and
		// prints as "352".
		Assert.Equal(((int)(320 * 1.1f)).ToString(), Text(card, "atkLabel"));
		// its back closes it: the card is gone
		ui.battleInfoController.onClickBack();
		Engine.Step();
		Assert.Empty(ui.battleInfoController.GetComponentsInChildren<BattleHeroInfo>());

		// the leader badge held: the leader skill's name and description
		icons[0].onDownLeader();
		Assert.Equal(BattleUIController.BattleUIFlow.LEADER, ui.battleUIFlow);
		Assert.Equal(StringDefine.Translate(DB.GetInstance().GetAllSkills().First(s => s.skillID == 2060).name), ui.battleLeaderSkill.nameLabel.text);
		icons[0].onUpLeader();
		Assert.Equal(BattleUIController.BattleUIFlow.NORMAL, ui.battleUIFlow);

		// the leader flicked at a monster: its icon is marked moved and greyed, the monster's HP bar shows its HP left
		Heros hero = battle.heroesList[0];
		Monster target = battle.getActiveMonsterList().OrderBy(m => Vector3.Distance(m.transform.position, hero.transform.position)).First();
		FlickAtNearest(battle);
		// while it moves, a touch on the field shows the big "heroes' turn" sign
		Assert.True(ui.downButton.activeSelf);
		ui.onDownScreen(ui.downButton.GetComponent<HoldButton>());
		Assert.True(ui.battleTurn.bigHeroTurn.activeSelf);
		BattleTests.StepUntil(() => icons[0].movedObject.activeSelf);
		// A red of 0.7 marks the greyed icon, compared to three places.
		Assert.Equal(0.7f, icons[0].heroIcon.color.r, 3);
		BattleTests.StepUntil(() => target.hP < target.maxHP);
		Assert.Equal(target.hP / target.maxHP, target.HpBar.hpBar.localScale.x, 3);
		// its SP gained from the hits turns its icon's SP ring: 180 degrees at none, 0 when full
		BattleTests.StepUntil(() => battle.roundState != BattleProcess.RoundStates.HEROINACTION);
		Engine.Step(60);
		// E.g. 30 of 120 SP leaves 180 * 0.75 = 135 degrees; the float cast keeps the share from
		// being a whole-number division.
		Assert.Equal(180f * (1f - (float)hero.mSuperSkillControl.currentSP / hero.mSuperSkillControl.maxSP), icons[0].spBar.localEulerAngles.z, 1);

		// the other hero's turn: a hero that has moved can't be given the turn
		BattleTests.WaitHeroTurn(battle);
		Assert.Equal(1, (int)battle.currentHeroID);
		Touch(icons[0], 0.1f);
		// Still 1: the touch on the moved hero's icon changes nothing.
		Assert.Equal(1, (int)battle.currentHeroID);
	}

	/// <summary>
	/// 30% of the max warns and 31% doesn't: the edge itself counts as low.
	/// </summary>
	[Theory]
	[InlineData(0.30f, true)]
	[InlineData(0.31f, false)]
	public void IconWarnsOfLowHpAtThirtyPercent(float left, bool warned)
	{
		Serve();
		TempSceneController battle = BattleTests.StartStage(1, 5);
		Heros hero = battle.heroesList[0];
		hero.mHP = hero.maxHP * left;
		// Called directly, so no battle step is needed for the icon to update.
		battle.battleUIController.checkIconLowHp(hero);
		Assert.Equal(warned, battle.battleUIController.battleHeroIconList[0].statusIcon.gameObject.activeSelf);
	}

	[Fact]
	public void BattleItemsHealAndBombThroughTheServerTheDaysFirstFree()
	{
		Serve();
		TempSceneController battle = BattleTests.StartStage(2001, 5); // a three-star stage: the bomb may be used
		BattleUIController ui = battle.battleUIController;
		BattleItemPopup items = ui.battleItemPopup;
		BattleTests.WaitHeroTurn(battle);
		FlickAtNearest(battle);
		BattleTests.WaitHeroTurn(battle);
		Assert.Contains(battle.heroesList.Where(h => h != null), h => h.hP < h.maxHP); // the monsters have struck

		// the items: each one's count is what the player holds within the battle's limit (2), each free today, no video
		ui.battleItem.onClickUse();
		Assert.True(items.gameObject.activeSelf);
		string can = Translate.T("CAN_USE_BATTLE_ITEM_AMOUNT_DES");
		Assert.Equal(new[] { can + 1, can + 1, can + 2, can + 1 }, items.battleItemSlotList.Select(s => s.amountText.text));
		Assert.Equal(new[] { "BATTLE_BOMB", "BATTLE_SHIELD", "BATTLE_HP100", "BATTLE_SP100" }.Select(k => Translate.T(k)), items.battleItemSlotList.Select(s => s.nameText.text));
		Assert.All(items.battleItemSlotList, s => Assert.True(s.freeObject.gameObject.activeSelf));
		Assert.All(items.battleItemSlotList, s => Assert.False(s.videoButton.gameObject.activeSelf));

		// the HP potion's button, free: the server is told, the team healed by 3000 up to its HP, no ticket spent
		float[] hp = battle.heroesList.Where(h => h != null).Select(h => (float)h.hP).ToArray();
		Tap(items.battleItemSlotList[2], "button");
		BattleTests.StepUntil(() => server.Received.Any(r => r.action == "useItem"));
		// The same 30 keys the day's free-use record in PlayerPrefs ("BATTLE_ITEM_USED_30") that
		// the refusal test sets.
		Assert.Equal(30, (int)server.Received.Single(r => r.action == "useItem").body["type"]);
		BattleTests.StepUntil(() => battle.roundState == BattleProcess.RoundStates.USE_ITEM); // the server's answer, however late: the potion in use
		BattleTests.WaitHeroTurn(battle);
		// Zip pairs by position, so this needs the heroes' order unchanged by the potion; each is
		// capped at its max, e.g. 200 of 800 HP becomes 800, not 3200.
		Assert.Equal(hp.Zip(battle.heroesList.Where(h => h != null), (was, h) => Mathf.Min(h.maxHP, was + 3000)), battle.heroesList.Where(h => h != null).Select(h => (float)h.hP));
		// Still the seed's 2: the free use spent no ticket.
		Assert.Equal(2, Profile.hpTicket);

		// the bomb slot's button (the popup's bombButton), free: every monster of the wave falls, the next wave comes
		ui.battleItem.onClickUse();
		Tap(items.battleItemSlotList[0], "bombButton");
		BattleTests.StepUntil(() => (int)battle.wave == 2, () => "wave " + battle.wave);
		Assert.Equal("2/2", ui.hud.waveText.text);

		// the HP potion again, after its free use: asked first, then one of the player's two tickets
		BattleTests.WaitHeroTurn(battle);
		ui.battleItem.onClickUse();
		items.battleItemSlotList[2].onClickUse();
		Assert.Equal(Translate.T("USE_ITEM_DES", new UserAsset(UserAsset.Type.BATTLE_HP100, new long[] { 1 }).titleFull), ui.uIAlertPopup.mainText.text);
		ui.uIAlertPopup.rightButton.onClick.Invoke();
		// The ticket is spent on the server's answer; the local table then agrees.
		BattleTests.StepUntil(() => Profile.hpTicket == 1);
		Assert.Equal(1, DB.GetInstance().getUser().hpTicket);
	}

	public enum Refusal { OverTheLimit, NotEnough, BombOnUnratedStage }

	[Theory]
	[InlineData(Refusal.OverTheLimit)]
	[InlineData(Refusal.NotEnough)]
	[InlineData(Refusal.BombOnUnratedStage)]
	public void BattleItemRefusals(Refusal refusal)
	{
		Serve(tables =>
		{
			// The limit is a string in the config table; "0" puts even the first use over the
			// limit.
			if (refusal == Refusal.OverTheLimit) tables["config"]["data"].AsArray().First(c => (string)c["name"] == "itemUsePerBattle")["value"] = "0";
			if (refusal == Refusal.NotEnough) Player(tables)["hpTicket"] = 0;
		});
		// Today's date on the local clock, as yyyy-MM-dd, set before the battle starts; with no
		// tickets either, the potion can't be had at all.
		if (refusal == Refusal.NotEnough) PlayerPrefs.SetString("BATTLE_ITEM_USED_30", DateTime.Now.ToString("yyyy-MM-dd")); // today's free one is used
		TempSceneController battle = BattleTests.StartStage(refusal == Refusal.BombOnUnratedStage ? 2000 : 2001, 5);
		BattleUIController ui = battle.battleUIController;
		BattleTests.WaitHeroTurn(battle);
		ui.battleItem.onClickUse();
		if (refusal == Refusal.BombOnUnratedStage)
		{
			// The button is there but not enabled, so the tap below does nothing.
			Assert.False(ui.battleItemPopup.battleItemSlotList[0].GetComponentsInChildren<Button>().First(b => b.name == "bombButton").enabled);
			Assert.Equal(StringDefine.CANT_USE_ITEM_DES, ui.battleItemPopup.cannotUseDesText.text);
			Tap(ui.battleItemPopup.battleItemSlotList[0], "bombButton"); // off: no bomb
			Engine.Step(30);
			Assert.DoesNotContain(server.Received, r => r.action == "useItem");
			return;
		}
		ui.battleItemPopup.battleItemSlotList[2].onClickUse();
		string title = new UserAsset(UserAsset.Type.BATTLE_HP100, new long[] { 1 }).title;
		Assert.Equal(Translate.T(refusal == Refusal.OverTheLimit ? "OVER_LIMIT_ITEM_DES" : "NOT_ENOUGH_ITEM_DES", title), ui.uIAlertPopup.mainText.text);
		Engine.Step(30);
		Assert.DoesNotContain(server.Received, r => r.action == "useItem");
	}

	[Fact]
	public void RebirthTicketRevivesAFallenHeroFromItsIcon()
	{
		Serve();
		TempSceneController battle = BattleTests.StartStage(2002, 5); // a giant in the corner strikes the leader, the other hero out of its reach
		BattleUIController ui = battle.battleUIController;
		BattleTests.WaitHeroTurn(battle);
		Heros leader = battle.heroesList[0];
		BattleTests.Flick(battle, leader.transform.position, leader.transform.position + new Vector3(-2f, 1f, 0f));
		// Also waits for input to be on, so the touch below lands on a turn that takes it.
		BattleTests.StepUntil(() => leader.isDie() && battle.roundState == BattleProcess.RoundStates.HEROSTART && battle.userInputController.isEnable(), () => battle.roundState.ToString());
		Assert.True(ui.battleHeroIconList[0].dieIcon.activeSelf);

		// a tap on the fallen hero's icon: no video can be shown, so the ticket alert with the one ticket held
		Touch(ui.battleHeroIconList[0], 0.1f);
		// The plain alert, not its video kind.
		Assert.IsNotType<UIAlertPopup_Video>(ui.uIAlertPopup);
		Assert.Equal(string.Format(StringDefine.UI_REVIVE_ONE, 1), ui.uIAlertPopup.mainText.text);
		ui.uIAlertPopup.rightButton.onClick.Invoke();
		BattleTests.StepUntil(() => server.Received.Any(r => r.action == "rebirth") && !leader.isDie());
		Assert.Equal(leader.maxHP, leader.hP);
		Assert.Equal(0, (int)battle.currentHeroID);
		Assert.False(ui.battleHeroIconList[0].dieIcon.activeSelf);
		Assert.Equal(0, Profile.rebirthTicket);
		AssertMovesOnAFlick(battle, leader);
	}

	[Fact]
	public void PauseMenuStopsTheBattleItsTogglesSetTheEffectsAndGivingUpSendsALoss()
	{
		Serve();
		TempSceneController battle = BattleTests.StartStage(1, 5);
		BattleUIController ui = battle.battleUIController;
		BattleTests.WaitHeroTurn(battle);
		// Saved here so the give-up below has saved data to drop.
		LevelSerializer.SaveBattleData(battle.save());

		ui.onClickMenu();
		UIStageInfo_InGame_PopUp menu = ui.stageInfoPopUpContainer_RT.GetComponentInChildren<UIStageInfo_InGame_PopUp>();
		Assert.NotNull(menu);
		// The open menu stops the heroes; closing it lets them move.
		Assert.False(ui.heroCanMove());
		menu.Close();
		Assert.True(ui.heroCanMove());

		// the effect toggles: a slider at 1 turns its effect off, at 0 on
		ui.comboEffectButton.GetComponent<Slider>().value = 1f;
		ui.onClickComboEffectOn();
		ui.hyperEffectButton.GetComponent<Slider>().value = 1f;
		ui.onClickHyperEffectOn();
		Assert.False(AttackEffectController.getInstance().getEnableComboEffect());
		Assert.False(AttackEffectController.getInstance().getEnableHyperEffect());
		ui.comboEffectButton.GetComponent<Slider>().value = 0f;
		ui.onClickComboEffectOn();
		Assert.True(AttackEffectController.getInstance().getEnableComboEffect());

		// give up: the play goes to the server lost, the saved battle is dropped, back to the main screen
		ui.onClickMenu();
		ui.onClickMenuGiveUp();
		// Both the scene and its controller are waited for before the server's record is read.
		BattleTests.StepUntil(() => Engine.ActiveScene == ScreenId.MAIN_SCREEN && Game.mainUIController != null);
		JsonObject result = server.Received.Single(r => r.action == "result").body;
		Assert.Equal((int)BattleDefine.BattleResultType.LOSE, (int)result["objectives"][0]["status"]);
		Assert.False(LevelSerializer.HasBattleData());
		Assert.False(LevelSerializer.HasStageData());
	}

	/// <summary>Stage 2: a giant no hero can hurt strikes the whole team; the battle is lost and the continue panel shows.</summary>
	static TempSceneController LoseStage2()
	{
		TempSceneController battle = BattleTests.StartStage(2, 5);
		// At most 20 turns; the giant can't be hurt, so only a loss ends the loop early.
		for (int turn = 0; turn < 20 && !BattleTests.Ended(battle); turn++)
		{
			BattleTests.WaitHeroTurn(battle);
			if (!BattleTests.Ended(battle)) FlickAtNearest(battle);
		}
		Assert.Equal(BattleProcess.BattleStates.LOSTGAME, battle.battleState);
		// The continue panel comes some time after the loss, so it is waited for.
		BattleTests.StepUntil(() => battle.battleUIController.battleContinue.gameObject.activeSelf);
		return battle;
	}

	[Fact]
	public void LostBattleGoesOnForTheContinuesPriceInDiamonds()
	{
		Serve();
		TempSceneController battle = LoseStage2();
		BattleUIController ui = battle.battleUIController;
		ui.toContinue();
		Assert.Equal(string.Format(StringDefine.ALERT_CONTINUE, 5), ui.uIAlertPopup.mainText.text); // the CONTINUE shop's item costs 5
		ui.uIAlertPopup.rightButton.onClick.Invoke();

		// bought: 5 of the 50 diamonds; the team is back at full HP and the battle goes on
		BattleTests.StepUntil(() => !ui.battleContinue.gameObject.activeSelf);
		JsonObject buy = server.Received.Single(r => r.action == "buy").body;
		Assert.Equal(1450, (int)buy["shopItemID"]);
		Assert.Equal(45, Profile.diamond);
		Assert.False(ui.loseObject.activeSelf);
		Assert.All(battle.heroesList.Where(h => h != null), h => Assert.Equal(h.maxHP, h.hP));
		BattleTests.WaitHeroTurn(battle);
		Assert.Equal(BattleProcess.BattleStates.ROUNDLOOP, battle.battleState);
		AssertMovesOnAFlick(battle, battle.heroesList[(int)battle.currentHeroID]); // the revived hero is back on the field
	}

	/// <summary>The hero, whose turn it is, is flicked at the nearest monster: it is on the field and leaves its place.</summary>
	static void AssertMovesOnAFlick(TempSceneController battle, Heros hero)
	{
		Assert.True(hero.gameObject.activeInHierarchy);
		Vector3 from = hero.transform.position;
		FlickAtNearest(battle);
		Engine.Step(30);
		Assert.NotEqual(from, hero.transform.position);
	}

	[Fact]
	public void ContinueWithoutEnoughDiamondsOffersToBuyThem()
	{
		// 3 diamonds, under the continue's 5.
		Serve(tables => Player(tables)["diamond"] = 3);
		TempSceneController battle = LoseStage2();
		BattleUIController ui = battle.battleUIController;
		ui.toContinue();
		var exceptions = new System.Collections.Generic.List<string>();
		// Exceptions logged while the popup opens are gathered here, since the asserts below read
		// only the popup's state.
		Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + "\n" + stack); };
		Application.logMessageReceived += onLog;
		ui.uIAlertPopup.rightButton.onClick.Invoke();
		Assert.True(ui.uIShopBuyDiamondPopup.gameObject.activeSelf);
		Engine.Step(30);
		Application.logMessageReceived -= onLog;
		// the popup's rows, opened in the battle as in the menu
		Assert.Empty(exceptions);
		Assert.Equal(new[] { "60 Diamonds US$0.99", "330 Diamonds US$4.99" }, ui.uIShopBuyDiamondPopup.GetComponentsInChildren<BuyDiamondSlot>()
			.Where(s => s.gameObject.activeInHierarchy && s.nameLabel[0].text != "").Select(s => s.nameLabel[0].text + " " + s.price[0].text));
		Assert.DoesNotContain(server.Received, r => r.action == "buy");
	}

	[Fact]
	public void WonStageResultShowsObjectivesTeamLevelUpsThePartnerAndTheUnlockedChapter()
	{
		Serve();
		// Set before the stage, so the result pages treat user 16007 as the partner.
		GlobalData.GetInstance().partnerUserId = 16007; // Ivy, not a friend, was the partner
		TempSceneController battle = BattleTests.StartStage(2000, 5);
		Win(battle);

		// the loot popup: the stage's 200 coins and 100 exp; one move won the main objective and "within 5 moves", not "without moving" (rating 2)
		UIBattleResult_MainUICanvas page = null;
		UIBattleResult_Loot_Popup loot = null;
		BattleTests.StepUntil(() => (page = Game.mainUIController?.currentMainUICanvas as UIBattleResult_MainUICanvas) != null
			&& (loot = page.content_RT.GetComponentInChildren<UIBattleResult_Loot_Popup>()) != null);
		Assert.Equal("Battle Result", page.titleBar.title_Label.text);
		Assert.Equal("200", Text(loot, "rewardCoin_Label"));
		Assert.Equal("100", Text(loot, "rewardExp_Label"));
		BattleTests.StepUntil(() => !loot.GetComponentInChildren<UIBattleResult_Objective>().GetCanSkip());
		var objectives = loot.GetComponentsInChildren<UIBattleResult_ObjectiveRow>();
		Assert.Equal(ServerConnection.GetInstance().GetStage(2000).objectives.Select(o => o.translatedDescription), objectives.Select(o => o.description_Label.text));
		Assert.Equal(new[] { true, true, false }, objectives.Select(o => o.tick_Image.gameObject.activeSelf));
		loot.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();

		// the team popup: 100 exp each (30 a level): Leaf Ranger 1 -> 4 (20 to the next), River Guard 9 -> 10, its maximum; the player 3 -> 4
		UIBattleResult_Team_Popup team = null;
		BattleTests.StepUntil(() => (team = page.content_RT.GetComponentInChildren<UIBattleResult_Team_Popup>()) != null);
		// Leaf Ranger's 100 exp buy three levels at 30 each (90), leaving 10 into level 4, so 20
		// to the next.
		BattleTests.StepUntil(() => team.userPanel.userRank_Label.text == "4" && team.GetComponentsInChildren<UIBattleResult_Team_Popup_HeroSlot>().First().right_Label.text == "20");
		Assert.Equal("LEVEL MAX", team.GetComponentsInChildren<UIBattleResult_Team_Popup_HeroSlot>()[1].middle_Label.text);
		Assert.Equal(new[] { 4, 10 }, new[] { 2050, 2051 }.Select(id => ServerConnection.GetInstance().GetHeroById(id).level));
		BattleTests.StepUntil(() => team.nextButton_T.localScale.x >= 1f);
		team.OnClickedNext();

		// the player's level up (AP refilled)
		UserLevelUpPopup levelUp = Popped<UserLevelUpPopup>();
		Assert.Equal(string.Format(StringDefine.ALERT_BATTLE_RESULT_LEVEL_UP, 4), levelUp.levelUp_Label.text);
		levelUp.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();

		// the partner (Ivy) gave 5 friend points (a friend gives 10); not a friend: a friend request is offered and sent
		FriendData friend = DB.GetInstance().GetList<FriendData>("friend").Find(f => f.userID == (int)GlobalData.GetInstance().partnerUserId && f.isFriend);
		int pal = friend != null ? 10 : 5;
		string name = friend != null ? friend.name : "Ivy";
		MainUIGeneralPopup partner = Popped<MainUIGeneralPopup>();
		Assert.Equal(Translate.T(friend != null ? "BATTLE_RESULT_PARTNER_FRIEND" : "BATTLE_RESULT_PARTNER_NOT_FRIEND", StringDefine.GetNameHighlight(name), StringDefine.GetGainHighlight(pal.ToString())), partner.message_Label.text);
		MainUIGeneralPopup_ButtonControl buttons = partner.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>();
		(friend != null ? buttons.button01 : buttons.button02).onClick.Invoke();
		if (friend == null)
		{
			BattleTests.StepUntil(() => server.Received.Any(r => r.endpoint == "friend" && r.action == "request"));
			Assert.Equal(16007, (int)server.Received.Single(r => r.action == "request").body["toUserID"]);
		}

		// the first stage of chapter 2001 was unlocked by this clear; then the stage page
		MainUIChapterUnlockPopup unlocked = Popped<MainUIChapterUnlockPopup>();
		MainUIChapterUnlockPopup_Row row = Assert.Single(unlocked.GetComponentsInChildren<MainUIChapterUnlockPopup_Row>());
		Assert.Equal("Adventure: Main Story", row.worldLabel.text);
		Assert.Equal("Hidden Woods", row.chapterLabel.text);
		unlocked.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();
		BattleTests.StepUntil(() => Game.mainUIController.currentPage == MainUIController.MainUIPage.STAGE_SELECTION);

		// the server's record: the mission "within 3 moves" cleared, "without moving" not; the partner's friend points (the seed's 10 before)
		Assert.Equal(new[] { true, false }, DB.GetInstance().GetAllStageMissions().Where(m => m.stageID == 2000).OrderBy(m => m.stageMissionID).Select(m => m.clear));
		// With Ivy not a friend: 10 + 5 = 15.
		Assert.Equal(10 + pal, DB.GetInstance().getUser().friendPoint);

		// the stage won again unlocks nothing: after the partner's popup no chapter popup, the stage page
		BattleTests.EnterStage(2000, 5);
		BattleTests.StepUntil(() => TempSceneController.GetInstance() != null && TempSceneController.GetInstance().battleState == BattleProcess.BattleStates.ROUNDLOOP);
		Win(TempSceneController.GetInstance());
		BattleTests.StepUntil(() => (page = Game.mainUIController?.currentMainUICanvas as UIBattleResult_MainUICanvas) != null
			&& (loot = page.content_RT.GetComponentInChildren<UIBattleResult_Loot_Popup>()) != null);
		BattleTests.StepUntil(() => loot.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().localScale >= 1f);
		loot.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();
		BattleTests.StepUntil(() => (team = page.content_RT.GetComponentInChildren<UIBattleResult_Team_Popup>()) != null && team.nextButton_T.localScale.x >= 1f);
		team.OnClickedNext();
		Popped<MainUIGeneralPopup>().GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();
		// Waiting for either lets the check below see a chapter popup, should one come, rather
		// than only the page.
		BattleTests.StepUntil(() => Game.mainUIController.currentPage == MainUIController.MainUIPage.STAGE_SELECTION || UnityEngine.Object.FindObjectOfType<MainUIChapterUnlockPopup_Row>() != null);
		Assert.Null(UnityEngine.Object.FindObjectOfType<MainUIChapterUnlockPopup_Row>());
	}

	/// <summary>
	/// The ranking event's stage (1601, one monster), entered as the ranking page's start ends: the player logs in, the
	/// stage and team 5 are chosen and the battle scene loaded (MainUIController.GoBattleScene).
	/// </summary>
	static TempSceneController StartRankingStage()
	{
		LogIn();
		Game.mainUIController.selectedWorldId = 1601;
		Game.mainUIController.selectedStageId = 1601;
		GlobalData.GetInstance().currentTeamId = 5;
		Game.mainUIController.GoBattleScene();
		BattleTests.StepUntil(() => TempSceneController.GetInstance() != null && TempSceneController.GetInstance().battleState == BattleProcess.BattleStates.ROUNDLOOP);
		return TempSceneController.GetInstance();
	}

	[Fact]
	public void RankingStageResultCountsItsPointsByTheScoringRules()
	{
		Serve();
		TempSceneController battle = StartRankingStage();
		Win(battle);
		UIBattleResult_MainUICanvas page = null;
		UIBattleResult_Ranking_Popup ranking = null;
		BattleTests.StepUntil(() => (page = Game.mainUIController?.currentMainUICanvas as UIBattleResult_MainUICanvas) != null
			&& (ranking = page.content_RT.GetComponentInChildren<UIBattleResult_Ranking_Popup>()) != null);

		// 1000 a monster killed, and 1000 at the team's full HP for the HP left, as the match result gave them
		JsonObject result = server.Received.Single(r => r.action == "result").body;
		double hp = result["heroes"].AsArray().Sum(h => (double)h["hp"]), maxHp = result["heroes"].AsArray().Sum(h => (double)h["maxHP"]);
		// One monster on this stage, so kills give exactly 1,000.
		Assert.Equal(1, result["monsters"].AsArray().Count);
		// The HP share is cut to a whole number: 600 of 800 HP left gives 750, so 1,750 in all.
		int total = 1000 + (int)(1000 * hp / maxHp);
		BattleTests.StepUntil(() => ranking.rankingTotalPoint_Label.text == total.ToNumberString());
		Assert.Equal(new[] { "Monsters defeated 1,000", "HP left " + (total - 1000).ToNumberString() },
			ranking.GetComponentsInChildren<UIBattleResult_Ranking_Popup_MarkingScheme_ListViewObject>().Select(r => r.title_Label.text + " " + r.score_Label.text));
		// the ranking's points: the player's best three scores of the day (the seed's 2100, 1800, 1500 and this one)
		Assert.Equal(new[] { 2100, 1800, 1500, total }.OrderByDescending(p => p).Take(3).Sum(), DB.GetInstance().GetUserStageRank().First(r => r.stageRankID == 1631).point);
	}

	/// <summary>The app closed and opened again: the saved player logs in, the main screen offers the saved battle back.</summary>
	MainUIController Restart()
	{
		// Read before the reset, so the fresh setup finds the same save folder and with it the
		// saved player and battle.
		string data = Application.persistentDataPath;
		Engine.Reset();
		Program.Setup(data);
		Engine.Start(Program.FirstScene);
		MainUIController menu = null;
		// The alert's text is filled after the controller appears, so an empty text is waited out.
		BattleTests.StepUntil(() => (menu = UnityEngine.Object.FindObjectOfType<MainUIController>()) != null && !string.IsNullOrEmpty(menu.uIAlertPopup.mainText.text));
		Assert.Equal(StringDefine.RECOVER_STAGE_DATA, menu.uIAlertPopup.mainText.text);
		return menu;
	}

	static string Field(TempSceneController battle)
	{
		// Heroes and monsters both go through Coins, so one list names all; positions are printed,
		// so a restored field must match them as printed.
		return "wave " + battle.wave + ", hero " + battle.currentHeroID + ", " + string.Join("; ", battle.heroesList.Where(h => h != null).Concat<Coins>(battle.getActiveMonsterList())
			.Select(c => c.name + " " + c.hP + " at " + c.transform.position));
	}

	[Fact]
	public void BattleLeftMidwayIsTakenUpAgainAtItsWaveWithItsHpAndPlaces()
	{
		Serve();
		TempSceneController battle = BattleTests.StartStage(2001, 5);
		BattleTests.WaitHeroTurn(battle);
		FlickAtNearest(battle);
		BattleTests.WaitHeroTurn(battle);
		battle.battleUIController.battleItem.onClickUse();
		battle.battleUIController.battleItemPopup.battleItemSlotList[0].onClickUse(); // the bomb: on to wave 2
		BattleTests.StepUntil(() => (int)battle.wave == 2);
		BattleTests.WaitHeroTurn(battle);
		string left = Field(battle);

		MainUIController menu = Restart();
		menu.uIAlertPopup.rightButton.onClick.Invoke();
		BattleTests.StepUntil(() => TempSceneController.GetInstance() != null && TempSceneController.GetInstance().battleState == BattleProcess.BattleStates.ROUNDLOOP);
		battle = TempSceneController.GetInstance();
		BattleTests.WaitHeroTurn(battle);
		Assert.Equal(left, Field(battle));
		Assert.Equal("2/2", battle.battleUIController.hud.waveText.text);
		Assert.Equal("1", battle.battleUIController.hud.moveText.text); // the one move before the bomb
		// Only the first start's "new": a restored battle sends none.
		Assert.Single(server.Received, r => r.action == "new"); // taken up from the saved data, not a new play
	}

	[Fact]
	public void DecliningTheSavedBattleSendsItLost()
	{
		Serve();
		TempSceneController battle = BattleTests.StartStage(1, 5);
		BattleTests.WaitHeroTurn(battle);
		FlickAtNearest(battle);
		BattleTests.WaitHeroTurn(battle);
		// Read before the restart, since the declined play's result must carry this same id.
		int play = battle.gameData.stageInfo.userStageID;

		MainUIController menu = Restart();
		menu.uIAlertPopup.leftButton.onClick.Invoke();
		// Waits for both the result and the stage data dropped, as both come after the tap.
		BattleTests.StepUntil(() => server.Received.Any(r => r.action == "result") && !LevelSerializer.HasStageData());
		JsonObject result = server.Received.Single(r => r.action == "result").body;
		Assert.Equal(play, (int)result["userStageID"]);
		Assert.Equal((int)BattleDefine.BattleResultType.LOSE, (int)result["objectives"][0]["status"]);
		Assert.False(LevelSerializer.HasBattleData());
		BattleTests.StepUntil(() => menu.currentPage == MainUIController.MainUIPage.MAIN);
	}
}
