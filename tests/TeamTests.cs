using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>Teams and stage entry: the team pages, entering a stage with a team and a partner, special events, explorers.</summary>
public class TeamTests : PlayerTest
{
	public TeamTests()
	{
		Serve();
	}

	/// <summary>
	/// The first row of a seed table whose key column equals id. It throws when no row matches, so
	/// a wrong id fails during setup.
	/// </summary>
	static JsonObject Row(JsonObject tables, string table, string key, int id)
	{
		return tables[table]["data"].AsArray().Select(r => r.AsObject()).First(r => (int)r[key] == id);
	}

	/// <summary>Waits for the menu to show this page.</summary>
	static MainUIController Opened(MainUIController.MainUIPage page)
	{
		// Also waits for the fade to end, so the next click does not land mid-transition.
		BattleTests.StepUntil(() => Game.mainUIController != null && Game.mainUIController.currentPage == page && !Game.mainUIController.fading,
			() => Game.mainUIController?.currentPage.ToString());
		return Game.mainUIController;
	}

	/// <summary>Presses a slot's tk2d button (the finger down and up), as the page's inspector wires it.</summary>
	static void Press(Component slot)
	{
		// Null stands in for the pointer event. The step after lets the press take effect before
		// the next check.
		slot.GetComponentInChildren<tk2dButton>().OnPointerClick(null);
		Engine.Step();
	}

	[Fact]
	public void TeamPageSwitchesTeamsEditsMembersAndEquipmentAndSavesTheFormation()
	{
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.CAMP);
		((UICamp_MainUICanvas)Opened(MainUIController.MainUIPage.CAMP).currentMainUICanvas).teamButton.OnClicked();
		UITeamFormation page = Opened(MainUIController.MainUIPage.TEAM_OVERVIEW).uITeamFormation;
		Assert.Equal(StringDefine.TEAM + " 1", page.partyLabel.text);
		Assert.Equal("10 / 15", page.costLabel.text); // Aqua Knight 5 + Flame Archer 5, the player's cost limit 15

		page.OnClickNext(); // team 2: Forest Sage (leader) and Aqua Knight
		Assert.Equal(StringDefine.TEAM + " 2", page.partyLabel.text);
		Assert.Equal("13 / 15", page.costLabel.text);
		Assert.Equal("Forest Leader", page.SkillNameLabel.text);
		// The saved team number is zero-based: team 2 is stored as "1".
		Assert.Equal("1", PlayerPrefs.GetString("lastTeamNo"));

		// the members: the Aqua Knight out, the Flame Archer in
		Press(page.heroSlotList[1]);
		UIFormation members = Opened(MainUIController.MainUIPage.FORMATION).uIFormation;
		Press(members.heroSlotList[1]);
		// 13 minus the Aqua Knight's 5 leaves the Forest Sage's 8. This page writes the cost
		// without spaces around the slash.
		Assert.Equal("8/15", members.costLabel.text);
		Press(menu.uIHeroScrollView.GetComponentsInChildren<HeroSlot>().Single(s => s.label.text == "Lv 3"));
		Assert.Equal("13/15", members.costLabel.text);
		members.OnClickSet();
		Opened(MainUIController.MainUIPage.TEAMFORMATION);
		Assert.Equal("13 / 15", page.costLabel.text);

		// the Flame Archer's first equipment slot (the archer stands in teams 1 and 4 too): the first equipment of the bag
		page.OnClickEquip(2);
		UIEquipSelectEQ equip = Opened(MainUIController.MainUIPage.EQUIPSELECTEQ).uIEquipSelectEQ;
		EQSlot first = menu.uIEQScrollView.GetComponentsInChildren<EQSlot>().First(s => s.gameObject.activeInHierarchy);
		Press(first);
		Assert.True(equip.eqSlotList[0].eqIcon.gameObject.activeSelf);
		equip.onClickBack();
		Opened(MainUIController.MainUIPage.TEAMFORMATION);
		Assert.True(page.eqSlotList[2].eqIcon.gameObject.activeSelf);

		// back: the changed teams are saved, and the synced teams hold them
		page.onClickBack();
		Opened(MainUIController.MainUIPage.HERO);
		Assert.False(menu.uILoading.gameObject.activeSelf);
		// Index 1 is team 2, because the teams array is zero-based.
		JsonNode sent = server.Received.Single(r => r.endpoint == "team" && r.action == "formation").body["teams"][1];
		// Bag ids: 3 is the Forest Sage and 2 the Flame Archer (team 1 is 1 and 2).
		Assert.Equal(new[] { 3, 2 }, sent["heroes"].AsArray().Select(h => (int)h));
		int equipped = (int)sent["equips"][1][0];
		Team saved = ServerConnection.GetInstance().GetTeamList()[1];
		Assert.Equal(new[] { 3, 2 }, saved.heroes.Select(h => h.bagID));
		Assert.Equal(equipped, saved.heroes[1].equipment.Single().equipBagID);
		Assert.Equal(equipped, ServerConnection.GetInstance().GetTeamList()[3].heroes[1].equipment.Single().equipBagID); // team 4, sent after it with its old list
		Assert.True(ServerConnection.GetInstance().GetHeroById(2).hasTeam);
	}

	[Fact]
	public void StageIsEnteredWithTheChosenTeamAndPartner()
	{
		TempSceneController battle = BattleTests.StartStage(1, team: 1);
		JsonNode sent = server.Received.Single(r => r.endpoint == "stage" && r.action == "new").body;
		Assert.Equal(1, (int)sent["stageID"]);
		Assert.Equal(2, (int)sent["worldID"]); // the story world
		Assert.Equal(1, (int)sent["teamID"]);
		FriendData partner = DB.GetInstance().GetList<FriendData>("friend").Single(f => f.userID == (int)sent["partnerUserID"]);
		Assert.True(partner.isFriend);
		// The first four slots hold the team, with null for empty ones. Slot 4 holds the partner's
		// card.
		Assert.Equal(new[] { 1, 2 }, battle.heroesList.Take(4).Where(h => h != null).Select(h => (int)h.bagID));
		Assert.Equal(partner.card.bagID, (int)battle.heroesList[4].bagID);
	}

	[Fact]
	public void SpecialEventStageOpensTheTeamSelect()
	{
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.BATTLE_ENTRY);
		Opened(MainUIController.MainUIPage.BATTLE_ENTRY);
		UnityEngine.Object.FindObjectsOfType<SpecialEventSlot>().Single().onClickSlot();
		Opened(MainUIController.MainUIPage.SPECIALEVENTSTAGE);
		// Sorted so the check does not depend on the order objects are found in.
		Assert.Equal(new[] { "Daily Harvest", "Festival Night" }, UnityEngine.Object.FindObjectsOfType<UIStage>().Select(s => s.stageNameText.text).OrderBy(n => n));
		UnityEngine.Object.FindObjectsOfType<UIStage>().Single(s => s.stageId == 1204).onClickButton();
		Opened(MainUIController.MainUIPage.PARTNER_SELECTION);
		Assert.Equal(1204, menu.currentMainUICanvas.GetParameter<UIStageData>().stageId);
	}

	[Fact]
	public void ExplorerIsCollectedSentAndBroughtBackEarly()
	{
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.ADVENTURE);
		Opened(MainUIController.MainUIPage.ADVENTURE);
		UIIsland island = UnityEngine.Object.FindObjectsOfType<UIIsland>().Single(i => i.nameLabel.text == "Ember Coast");
		MainUIExplorerPopup popup = null;
		// The search is tried again, 20 frames at a time, until the explorer popup appears.
		BattleTests.StepUntil(() =>
		{
			island.onClickSearchButton(); // to the front, then its search
			Engine.Step(20);
			return (popup = UnityEngine.Object.FindObjectOfType<MainUIExplorerPopup>()) != null;
		});
		Func<string, MainUIExplorerPopup_ListViewObject> row = name => UnityEngine.Object.FindObjectsOfType<MainUIExplorerPopup_ListViewObject>().Single(o => o.islandName_Label.text == name);
		Func<MainUIRewardPopup> reward = () =>
		{
			MainUIRewardPopup shown = null;
			BattleTests.StepUntil(() => (shown = UnityEngine.Object.FindObjectOfType<MainUIRewardPopup>()) != null && !shown.isBusy);
			return shown;
		};
		// Both rows must exist before any row lookup, because Single throws while one is missing.
		BattleTests.StepUntil(() => UnityEngine.Object.FindObjectsOfType<MainUIExplorerPopup_ListViewObject>().Count(o => o.islandName_Label.text == "Frost Bay" || o.islandName_Label.text == "Ember Coast") == 2);

		// Frost Bay's explorer is back: what its star unlocks is collected (an equipment)
		Assert.True(row("Frost Bay").finishButton.activeSelf);
		int equipments = ServerConnection.GetInstance().NumberOfEquips();
		row("Frost Bay").OnClicked_Finish();
		reward().GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();
		Assert.Equal(equipments + 1, ServerConnection.GetInstance().NumberOfEquips());

		// Ember Coast: today's free explorer
		BattleTests.StepUntil(() => UnityEngine.Object.FindObjectsOfType<MainUIExplorerPopup_ListViewObject>().Any(o => o.islandName_Label.text == "Ember Coast" && o.freeExplorerButton.activeSelf));
		Func<string, string> bubble = name => row(name).GetComponentInChildren<ExploringBubble>().status_Label.text;
		Assert.Equal("", bubble("Ember Coast")); // no explorer out
		row("Ember Coast").OnClicked_Explorer();
		BattleTests.StepUntil(() => row("Ember Coast").finsihNowButton.activeSelf);
		Assert.Equal(Translate.T("EXPLORER_SEARCHING"), bubble("Ember Coast"));
		Assert.False(DB.GetInstance().getUser().freeExplorer);
		menu.PageShow(MainUIController.MainUIPage.MAIN); // the main page's search group: Ember Coast's countdown, Frost Bay's collected
		UIMainPage main = (UIMainPage)Opened(MainUIController.MainUIPage.MAIN).currentPageObject;
		Assert.True(main.searchTimerLabel.gameObject.activeInHierarchy);
		Assert.False(main.searchSuccessText.activeSelf);

		// brought back now for a diamond (an hour left): a hero, an equipment and coins its three stars unlock
		int heroes = ServerConnection.GetInstance().NumberOfHeroes(), diamonds = DB.GetInstance().getUser().diamond;
		row("Ember Coast").OnClicked_FinishNow();
		MainUIGeneralPopup confirm = null;
		BattleTests.StepUntil(() => (confirm = UnityEngine.Object.FindObjectOfType<MainUIGeneralPopup>()) != null && !confirm.isBusy);
		confirm.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button02.onClick.Invoke();
		reward();
		JsonNode found = server.Received.Last(r => r.endpoint == "explorer").body;
		Assert.Equal(1201, (int)found["chapterID"]);
		Assert.Equal(heroes + 1, ServerConnection.GetInstance().NumberOfHeroes());
		Assert.Equal(diamonds - 1, DB.GetInstance().getUser().diamond);
		Assert.Equal(5500, DB.GetInstance().getUser().money);
		Assert.Empty(ServerConnection.GetInstance().GetAllExplorers().Where(e => e.chapterID == 1201));
	}

	[Fact]
	public void MembersStayWithinTheCostLimitAndTheTeamsGoRoundTheFive()
	{
		Serve(tables => Row(tables, "team", "teamId", 5)["heroes"] = new JsonArray()); // team 5 empty
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.TEAM_OVERVIEW);
		UITeamFormation page = Opened(MainUIController.MainUIPage.TEAM_OVERVIEW).uITeamFormation;
		// The teams wrap around: the one before team 1 is team 5.
		page.OnClickPre(); // before team 1: team 5, empty
		Assert.Equal(StringDefine.TEAM + " 5", page.partyLabel.text);
		Assert.Equal("0 / 15", page.costLabel.text);
		// A team with no leader shows "-" for the skill.
		Assert.Equal("-", page.SkillNameLabel.text);
		page.OnClickQuickButton(1);
		Assert.Equal("13 / 15", page.costLabel.text);

		Press(page.heroSlotList[0]);
		UIFormation members = Opened(MainUIController.MainUIPage.FORMATION).uIFormation;
		// 13 plus 5 would make 18, over the limit of 15, so the hero is not added and the cost
		// stays 13.
		Press(menu.uIHeroScrollView.GetComponentsInChildren<HeroSlot>().Single(s => s.label.text == "Lv 3")); // 5 more: over 15
		Assert.Equal("13/15", members.costLabel.text);
		members.OnClickReset();
		Assert.Equal("0/15", members.costLabel.text);
		// After the reset the team is empty, so Set is refused and the page is still FORMATION 30
		// frames later.
		members.OnClickSet(); // a team keeps at least one hero
		Engine.Step(30);
		Assert.Equal(MainUIController.MainUIPage.FORMATION, menu.currentPage);
		members.onClickBack(); // the members as they were
		Opened(MainUIController.MainUIPage.TEAMFORMATION);
		Assert.Equal("13 / 15", page.costLabel.text);
		// Index 1 is team 2, which stays unchanged; the quick fill only copied it into team 5.
		Assert.Equal(new[] { 3, 1 }, ServerConnection.GetInstance().GetTeamList()[1].heroes.Select(h => h.bagID));
	}

	[Theory]
	[InlineData(false, false)] // the normal chapter not cleared: its hard island does not open
	[InlineData(true, true)]
	public void HardIslandOpensOnceItsChapterIsCleared(bool cleared, bool opens)
	{
		Serve(tables =>
		{
			// A rating of 1 on stages 1 and 2 marks the normal chapter cleared, and 0 leaves it
			// uncleared.
			foreach (int stage in new[] { 1, 2 }) Row(tables, "stage", "stageID", stage)["rating"] = cleared ? 1 : 0;
		});
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.ADVENTURE);
		UIIslandSelect islands = Opened(MainUIController.MainUIPage.ADVENTURE).uIIslandSelect;
		islands.switchMode();
		UIIsland meadow = UnityEngine.Object.FindObjectsOfType<UIIsland>().Single(i => i.nameLabel.text == "Green Meadow");
		// Three taps, 30 frames apart. Stage 1001 is listed only once the hard island has opened.
		for (int tap = 0; tap < 3; tap++)
		{
			meadow.onClickButton();
			Engine.Step(30);
		}
		Assert.Equal(opens, UnityEngine.Object.FindObjectsOfType<UIStage>().Any(s => s.stageId == 1001));
	}

	[Fact]
	public void IslandWithoutAHardChapterTakesNoTapByNight()
	{
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.ADVENTURE);
		UIIslandSelect islands = Opened(MainUIController.MainUIPage.ADVENTURE).uIIslandSelect;
		islands.switchMode();
		UIIsland frostBay = UnityEngine.Object.FindObjectsOfType<UIIsland>().Single(i => i.nameLabel.text == "Frost Bay"); // cleared, no hard chapter
		for (int tap = 0; tap < 3; tap++)
		{
			frostBay.onClickButton();
			Engine.Step(30);
		}
		// All seven islands still show, so the tap opened nothing.
		Assert.Equal(7, UnityEngine.Object.FindObjectsOfType<UIIsland>().Length); // the islands stay, no stage list
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<UIStage>());
	}

	/// <summary>
	/// Type 2 stages open by their weekday string and type 3 by their start and end dates. Status 2
	/// closes either kind. The far dates keep the open rows open whatever today is.
	/// </summary>
	[Theory]
	[InlineData(2, 1, "01234567", "2024-01-01 00:00:00", "2099-12-31 23:59:59", true)] // daily, open today
	[InlineData(2, 1, "", "2024-01-01 00:00:00", "2099-12-31 23:59:59", false)] // daily, not on today
	[InlineData(2, 2, "01234567", "2024-01-01 00:00:00", "2099-12-31 23:59:59", false)] // closed
	[InlineData(3, 1, "", "2024-01-01 00:00:00", "2099-12-31 23:59:59", true)] // within its period
	[InlineData(3, 1, "", "2024-01-01 00:00:00", "2024-02-01 00:00:00", false)] // its period over
	[InlineData(3, 1, "", "2099-01-01 00:00:00", "2099-12-31 23:59:59", false)] // its period to come
	public void SpecialEventsShowTheStagesOpenNow(int type, int status, string weekday, string start, string end, bool shown)
	{
		Serve(tables =>
		{
			// Stage 1203 is closed, so only 1204 can make a slot and the count is either 0 or 1.
			Row(tables, "stage", "stageID", 1203)["status"] = 2;
			JsonObject stage = Row(tables, "stage", "stageID", 1204);
			stage["type"] = type;
			stage["status"] = status;
			stage["weekday"] = weekday;
			stage["startDate"] = start;
			stage["endDate"] = end;
		});
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.BATTLE_ENTRY);
		Opened(MainUIController.MainUIPage.BATTLE_ENTRY);
		Engine.Step(10);
		Assert.Equal(shown ? 1 : 0, UnityEngine.Object.FindObjectsOfType<SpecialEventSlot>().Length);
	}

	[Theory]
	[InlineData(true, 0, true)] // today's free explorer
	[InlineData(false, 1, true)] // a ticket
	[InlineData(false, 0, false)] // neither: told so, nothing sent
	public void ExplorerGoesFreeOnceADayElseForATicket(bool free, int tickets, bool goes)
	{
		Serve(tables =>
		{
			JsonObject user = Row(tables, "user", "userID", 1001);
			user["freeExplorer"] = free;
			user["explorerKey"] = tickets;
		});
		MainUIController menu = LogIn();
		// Opens the explorer popup directly, with a callback that does nothing.
		MainUIConfig.GetInstance().GetExplorerPopup().SetupAndShow(() => { });
		MainUIExplorerPopup_ListViewObject ember = null;
		BattleTests.StepUntil(() => (ember = UnityEngine.Object.FindObjectsOfType<MainUIExplorerPopup_ListViewObject>().SingleOrDefault(o => o.islandName_Label.text == "Ember Coast")) != null);
		Assert.Equal(free, ember.freeExplorerButton.activeSelf);
		// The ticket button shows only when the free explorer is used up and a ticket remains.
		Assert.Equal(!free && tickets > 0, ember.explorerButton.activeSelf);
		Assert.Equal(!goes, ember.noTicketPanel.activeSelf);

		ember.OnClicked_Explorer();
		if (goes)
		{
			BattleTests.StepUntil(() => ServerConnection.GetInstance().GetExplorer(1201) != null);
			Assert.False(DB.GetInstance().getUser().freeExplorer);
			// Zero in both cases: the free run leaves the key count at 0, and the ticket run
			// spends the only ticket.
			Assert.Equal(0, DB.GetInstance().getUser().explorerKey);
		}
		else
		{
			MainUIGeneralPopup told = null;
			BattleTests.StepUntil(() => (told = UnityEngine.Object.FindObjectOfType<MainUIGeneralPopup>()) != null);
			Assert.Equal(Translate.T(StringDefine.ALERT_INSUFFICIENT_EXPLORERKEY), told.message_Label.text);
			Assert.DoesNotContain(server.Received, r => r.endpoint == "explorer");
		}
	}
}
