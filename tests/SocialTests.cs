using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Friends and ranking: the social page's friend list and search, the friend actions, mission help, the ranking pages and their rewards.</summary>
public class SocialTests : PlayerTest
{
	/// <summary>The game server stand-in on the seed (with these replacements in its text); the seeded player logs in from the cover page and the main menu opens.</summary>
	MainUIController StartMenu(params string[] seedChanges)
	{
		// As the calls here pass them, the strings go in pairs: a piece of the seed's text, then
		// its replacement.
		Serve(seedChanges);
		return LogIn();
	}

	/// <summary>The bottom bar's social button, then the social menu's entry of that title.</summary>
	static void OpenSocialEntry(MainUIController menu, string title, MainUIController.MainUIPage page)
	{
		// Bottom-bar button 5 is social. 60 frames let the fade end before the page is checked.
		menu.menuButtons[5].GetComponent<Button>().onClick.Invoke();
		Engine.Step(60);
		Assert.IsType<UISocial>(menu.currentPageObject);
		// Entries are found by the title they show, so a changed title string changes which entry
		// is pressed.
		UnityEngine.Object.FindObjectsOfType<MenuButton>().First(b => b.titleLabel.text == title).button.onClick.Invoke();
		Engine.Step(60);
		Assert.Equal(page, menu.currentPage);
	}

	/// <summary>Runs frames until the server has received this many requests of the endpoint and action, and a few more for the answer.</summary>
	void Answered(string endpoint, string action, int count = 1)
	{
		// The count is cumulative over the test, so a second search waits for 2. The extra frames
		// let the client handle the answer.
		BattleTests.StepUntil(() => server.Received.Count(r => r.endpoint == endpoint && r.action == action) >= count);
		Engine.Step(10);
	}

	static List<string> FriendNames() { return ServerConnection.GetInstance().GetFriendList().Select(f => f.name).ToList(); }

	/// <summary>Catches the server events the game dispatches (the calls no page of the first commit makes).</summary>
	class Catcher : MonoBehaviour
	{
		public readonly List<ServerEvent> events = new List<ServerEvent>();
		/// <summary>
		/// Found by name through addEventListener's "Caught", so renaming it stops every catch
		/// silently.
		/// </summary>
		void Caught(ServerEvent e) { events.Add(e); }
	}

	static Catcher Catch(params string[] types)
	{
		Catcher catcher = new GameObject("catcher").AddComponent<Catcher>();
		// One listener per event type, all feeding the same list.
		foreach (string type in types) EventManager.GetInstance().addEventListener(type, catcher.gameObject, "Caught");
		return catcher;
	}

	ServerEvent Call(Catcher catcher, Action call)
	{
		int before = catcher.events.Count;
		call();
		// Waits for any new event of the listened types. A call that dispatches none never ends
		// this wait.
		BattleTests.StepUntil(() => catcher.events.Count > before);
		return catcher.events.Last();
	}

	[Fact]
	public void FriendListTapOpensTheFriendAndDeleteRemovesThem()
	{
		MainUIController menu = StartMenu();
		OpenSocialEntry(menu, StringDefine.TITLE_FRIEND_LIST, MainUIController.MainUIPage.FRIENDLIST);

		FriendSlot[] slots = UnityEngine.Object.FindObjectsOfType<FriendSlot>();
		// The seed's friend order is kept as the page lists it.
		Assert.Equal(new[] { "Sora", "Kai", "Mika", "Rin" }, slots.Select(s => s.nameLabel.text));
		Assert.Equal(new[] { "12 Tide Leader", "9 Forest Leader", "10 Flame Leader", "15 Dusk Pact" }, slots.Select(s => s.levelLabel.text + " " + s.leaderSkillNameLabel.text));
		// The count is friends over friend slots: 4 of 20.
		Assert.Equal("4/20", menu.uITitle.countText.text);
		// Listed friends show none of the request buttons.
		Assert.DoesNotContain(slots, s => new[] { s.sendButton, s.declineButton, s.acceptButton, s.cancelButton }.Any(b => b.gameObject.activeInHierarchy));

		slots[0].button.OnPointerClick(null);
		Engine.Step(5);
		Assert.True(menu.uIFriendFav.gameObject.activeSelf);
		Assert.Equal("Sora", menu.uIFriendFav.nameLabel.text);
		// the friend's hero's profile: its card's skills (the seed's friend card holds only the leader skill)
		menu.uIFriendFav.onClickDetail();
		BattleTests.StepUntil(() => menu.uIHeroProfile.gameObject.activeSelf && menu.uIHeroProfile.superSkillNameLabel.text != "");
		Assert.Equal(new[] { "Aqua Knight", "Tidal Ring / Lv 1", "Tide Leader" },
			new[] { menu.uIHeroProfile.nameLabel.text, menu.uIHeroProfile.superSkillNameLabel.text, menu.uIHeroProfile.leaderSkillNameLabel.text });
		menu.uIHeroProfile.closeButton.onClick.Invoke();

		menu.uIFriendFav.onClickDel();
		// Deleting asks first. The right button confirms it.
		Assert.Equal(StringDefine.ALERT_DELETE_FRIEND, menu.uIAlertPopup.mainText.text);
		menu.uIAlertPopup.rightButton.onClick.Invoke();
		Answered("friend", "delete");

		// 16001 is Sora, the friend tapped first.
		Assert.Equal(16001, (int)server.Received.Last(r => r.action == "delete").body["friendUserID"]);
		Assert.False(menu.uILoading.gameObject.activeSelf);
		Assert.False(menu.uIFriendFav.gameObject.activeSelf);
		Assert.Equal(new[] { "Kai", "Mika", "Rin" }, FriendNames());
		Assert.Equal("3/20", menu.uITitle.countText.text);
		// The open list drops the row without the page being reopened.
		Assert.Equal(new[] { "Kai", "Mika", "Rin" }, UnityEngine.Object.FindObjectsOfType<FriendSlot>().Select(s => s.nameLabel.text));
	}

	[Fact]
	public void SearchedPlayerGetsARequestAndARequesterIsAccepted()
	{
		MainUIController menu = StartMenu();
		OpenSocialEntry(menu, StringDefine.TITLE_FRIEND_SEARCH, MainUIController.MainUIPage.FRIENDSEARCH);
		UIFriendSearch search = (UIFriendSearch)menu.currentPageObject;
		// The player's own id, which searches below compare against.
		Assert.Equal("1001", search.yourIdLabel.text);

		search.inputText.text = "16006";
		search.onClickSearch();
		Answered("friend", "search");
		Assert.False(menu.uILoading.gameObject.activeSelf); // the loading sign goes with the answer
		Assert.Equal("Nico", search.friendSlot.nameLabel.text);
		Assert.Equal("Flame Leader", search.friendSlot.leaderSkillNameLabel.text);
		Assert.True(search.friendSlot.sendButton.gameObject.activeSelf);
		search.friendSlot.sendButton.onClick.Invoke();
		Answered("friend", "request");
		// The request is recorded locally as sent by the player to 16006.
		Assert.True(DB.GetInstance().isMeInviteThis(16006));

		search.inputText.text = "16003";
		search.onClickSearch();
		Answered("friend", "search", 2);
		Assert.Equal("Lena", search.friendSlot.nameLabel.text);
		Assert.True(search.friendSlot.acceptButton.gameObject.activeSelf);
		search.friendSlot.acceptButton.onClick.Invoke();
		Answered("friend", "accept");
		// 1611 is the request Lena sent. Accepting names the request, not the user.
		Assert.Equal(1611, (int)server.Received.Last().body["friendRequestID"]);
		Assert.Contains("Lena", FriendNames());
		// Once accepted, Lena no longer counts as having asked.
		Assert.False(DB.GetInstance().isThisInvitedMe(16003));
		Assert.False(search.friendSlot.acceptButton.gameObject.activeSelf);
		Assert.False(menu.uILoading.gameObject.activeSelf);
		menu.onClickBack();
		BattleTests.StepUntil(() => menu.currentPage == MainUIController.MainUIPage.SOCIAL);
	}

	[Theory]
	[InlineData("abc", false, null)] // not a number: the wrong-id alert, nothing sent
	[InlineData("16099", true, null)] // nobody: the not-found label
	[InlineData("1001", true, "")] // the player: no buttons
	[InlineData("2001", true, "")] // a friend: no buttons
	[InlineData("16004", true, "acceptButton declineButton")] // asked the player
	[InlineData("16005", true, "cancelButton")] // asked by the player
	[InlineData("2002", true, "sendButton")] // met, not a friend
	public void SearchShowsWhatThePlayerIsToThem(string typed, bool sent, string buttons)
	{
		MainUIController menu = StartMenu();
		OpenSocialEntry(menu, StringDefine.TITLE_FRIEND_SEARCH, MainUIController.MainUIPage.FRIENDSEARCH);
		UIFriendSearch search = (UIFriendSearch)menu.currentPageObject;

		search.inputText.text = typed;
		search.onClickSearch();
		// Frames for the wrong-id case, which sends nothing for Answered to wait on.
		Engine.Step(10);
		if (sent) Answered("friend", "search");

		Assert.Equal(sent, server.Received.Any(r => r.action == "search"));
		Assert.Equal(!sent, menu.uIAlertPopup.gameObject.activeSelf && menu.uIAlertPopup.mainText.text == StringDefine.ALERT_SEARCH_WRONG_ID);
		Assert.Equal(sent && buttons == null, search.notFindLabel.gameObject.activeSelf);
		Assert.Equal(buttons != null, search.friendSlot.gameObject.activeSelf);
		if (buttons != null)
		{
			Button[] all = { search.friendSlot.acceptButton, search.friendSlot.declineButton, search.friendSlot.cancelButton, search.friendSlot.sendButton };
			// Buttons are compared by GameObject name, which matches the FriendSlot field names.
			Assert.Equal(buttons.Split(' ', StringSplitOptions.RemoveEmptyEntries).OrderBy(b => b), all.Where(b => b.gameObject.activeSelf).Select(b => b.name).OrderBy(b => b));
		}
	}

	[Theory]
	[InlineData("16004", "declineButton", "reject", 1612)] // the player turns down Taro's request
	[InlineData("16005", "cancelButton", "cancel", 1613)] // the player takes back the request to Mira
	public void RequestTurnedDownOrTakenBackLeavesNoFriend(string typed, string button, string action, int requestID)
	{
		MainUIController menu = StartMenu();
		OpenSocialEntry(menu, StringDefine.TITLE_FRIEND_SEARCH, MainUIController.MainUIPage.FRIENDSEARCH);
		UIFriendSearch search = (UIFriendSearch)menu.currentPageObject;
		search.inputText.text = typed;
		search.onClickSearch();
		Answered("friend", "search");

		((Button)typeof(FriendSlot).GetField(button).GetValue(search.friendSlot)).onClick.Invoke();
		Answered("friend", action);

		// Both actions name the request by its ID, and it leaves the local list afterwards.
		Assert.Equal(requestID, (int)server.Received.Last().body["friendRequestID"]);
		Assert.DoesNotContain(DB.GetInstance().friendRequestList(), r => r.friendRequestID == requestID);
		Assert.DoesNotContain(ServerConnection.GetInstance().GetFriendList(), f => f.userID == int.Parse(typed));
	}

	[Theory]
	[InlineData(false, new[] { "Sora", "Kai", "Mika", "Rin" })]
	[InlineData(true, new[] { "Sora", "Kai", "Mika", "Rook", "Rin" })] // and the players met
	public void PartnerSyncHandsOnTheFriendsOrEveryone(bool all, string[] names)
	{
		StartMenu();
		List<FriendData> got = null;
		if (all) new API.Social.FriendSyncAll(list => got = list, false);
		else new API.Social.FriendSync(list => got = list, false);
		BattleTests.StepUntil(() => got != null);
		Assert.Equal(names, got.Select(f => f.name));
		// The request's "all" flag picks between friends only and everyone met.
		Assert.Equal(all, (bool)server.Received.Last().body["all"]);
	}

	[Fact]
	public void FullFriendListRefusesRequestAndAcceptWithItsCode()
	{
		// Four slots with four friends leaves the list full.
		MainUIController menu = StartMenu("\"friendSlot\": 20", "\"friendSlot\": 4");
		OpenSocialEntry(menu, StringDefine.TITLE_FRIEND_SEARCH, MainUIController.MainUIPage.FRIENDSEARCH);
		UIFriendSearch search = (UIFriendSearch)menu.currentPageObject;

		search.inputText.text = "16003";
		search.onClickSearch();
		Answered("friend", "search");
		search.friendSlot.onClickAccept();
		Answered("friend", "accept");
		// The alert shows the full-list code through the log-id error text.
		Assert.Equal(string.Format(StringDefine.SPECIAL_ERROR_WITH_LOGID, (int)ErrorHandler.ErrorCode.FRIEND_LIST_FULL), menu.uIAlertPopup.mainText.text);
		// A refused accept leaves the request standing.
		Assert.True(DB.GetInstance().isThisInvitedMe(16003));

		Catcher catcher = Catch(ServerEvent.FRIEND_REQUEST);
		ServerEvent refused = Call(catcher, () => ServerConnection.GetInstance().RequestFriendRequest(16006));
		Assert.Equal((int)ErrorHandler.ErrorCode.FRIEND_LIST_FULL, refused.error.errorCode);
		Assert.Equal(4, FriendNames().Count);
	}

	[Fact]
	public void BuffedFriendComesFirstInTheMostBuffedOrder()
	{
		MainUIController menu = StartMenu();
		Catcher catcher = Catch(ServerEvent.FRIEND_BUFF);
		// Buffs repeat on the same friend. Each one adds to buffCount.
		for (int i = 0; i < 3; i++) Assert.Equal(ServerEvent.ServerResultCode.SUCCESS, Call(catcher, () => ServerConnection.GetInstance().BuffFriend(16002)).result);
		Assert.Equal(3, ServerConnection.GetInstance().GetFriendList().Find(f => f.userID == 16002).buffCount);
		Assert.Equal(3002, Call(catcher, () => ServerConnection.GetInstance().BuffFriend(2002)).error.errorCode); // met, not a friend

		// The setting holds the order as the number's text.
		GlobalData.GetInstance().gameSetting.friendOrder = ((int)UIDefine.ListOrder.FAV).ToString();
		OpenSocialEntry(menu, StringDefine.TITLE_FRIEND_LIST, MainUIController.MainUIPage.FRIENDLIST);
		// 16002, Kai, is the one buffed and comes first. The others keep the seed's order.
		Assert.Equal(new[] { "Kai", "Sora", "Mika", "Rin" }, UnityEngine.Object.FindObjectsOfType<FriendSlot>().Select(s => s.nameLabel.text));
	}

	[Theory]
	[InlineData(new[] { 16001, 16006 }, 0)]
	[InlineData(new[] { 16001, 16098 }, 3002)] // one of them unknown: nobody liked
	public void LikeNeedsKnownPlayers(int[] userIDs, int error)
	{
		StartMenu();
		Catcher catcher = Catch(ServerEvent.LIKE_USER);
		ServerEvent e = Call(catcher, () => ServerConnection.GetInstance().LikeUser(userIDs.ToList()));
		// A success carries no error, which is read as 0.
		Assert.Equal(error, e.error?.errorCode ?? 0);
		// The request carries the IDs in the given order, refused or not.
		Assert.Equal(userIDs, server.Received.Last().body["userIDs"].AsArray().Select(n => (int)n));
	}

	[Theory]
	[InlineData("askHelp", 1621, 0)] // the player's mission that may be helped
	[InlineData("askHelp", 1622, 3003)] // one that may not
	[InlineData("askHelp", 1623, 3002)] // another player's
	[InlineData("cancelAskHelp", 1621, 3003)] // not asking yet
	[InlineData("help", 1623, 0)] // a friend's mission asking for help
	[InlineData("help", 1624, 3003)] // one not asking
	[InlineData("help", 1621, 3002)] // the player's own
	[InlineData("cancelHelp", 1623, 3003)] // not helping yet
	public void MissionHelpFollowsWhoAsksAndWhoHelps(string action, int userMissionID, int error)
	{
		StartMenu();
		// Each action is paired with the event it dispatches.
		var calls = new Dictionary<string, (string type, Action<int> call)>
		{
			["askHelp"] = (ServerEvent.MISSION_ASK_HELP, ServerConnection.GetInstance().MissionAskHelp),
			["cancelAskHelp"] = (ServerEvent.MISSION_CANCEL_ASK_HELP, ServerConnection.GetInstance().MissionCancelAskHelp),
			["help"] = (ServerEvent.MISSION_HELP, ServerConnection.GetInstance().MissionHelp),
			["cancelHelp"] = (ServerEvent.MISSION_CANCEL_HELP, ServerConnection.GetInstance().MissionCancelHelp),
		};
		Catcher catcher = Catch(calls.Values.Select(c => c.type).ToArray());
		ServerEvent e = Call(catcher, () => calls[action].call(userMissionID));
		Assert.Equal(error, e.error?.errorCode ?? 0);
		if (error != 0) return;
		MissionData synced = DB.GetInstance().GetList<MissionData>("userMission").Single(m => m.userMissionID == userMissionID);
		// An ask sets the mission's askHelp flag. A help records the helper, the player 1001.
		Assert.True(action == "askHelp" ? synced.askHelp : synced.helpUserID == 1001); // the answer's sync holds the change

		string undo = action == "askHelp" ? "cancelAskHelp" : "cancelHelp";
		// Doing it twice is refused with 3003. Undoing and then doing it again both succeed.
		Assert.Equal(3003, Call(catcher, () => calls[action].call(userMissionID)).error.errorCode); // twice: already so
		Assert.Null(Call(catcher, () => calls[undo].call(userMissionID)).error);
		Assert.Null(Call(catcher, () => calls[action].call(userMissionID)).error);
	}

	/// <summary>The ranking home, as the battle entry's ranking button opens it: it syncs the event first.</summary>
	MainUIController OpenRanking(MainUIController menu)
	{
		menu.PageShow(MainUIController.MainUIPage.RANKING);
		// PageShow returns before the page is up, so this waits for the page and its fade.
		BattleTests.StepUntil(() => menu.currentPage == MainUIController.MainUIPage.RANKING && !menu.fading);
		Engine.Step(5);
		// Opening the ranking home syncs the event before anything is read.
		Assert.Contains(server.Received, r => r.endpoint == "rank" && r.action == "sync");
		return menu;
	}

	static T Section<T>() where T : UIRankingHome_ComponentBase
	{
		T section = UnityEngine.Object.FindObjectOfType<T>();
		Assert.NotNull(section);
		return section;
	}

	static string[] Rows() { return UnityEngine.Object.FindObjectsOfType<RankingSlot>().Select(s => s.nameLabel.text + " " + s.scoreLabel.text).ToArray(); }

	[Fact]
	public void RankingHomeShowsTheSyncedRecordThenTheLeaderboardAndTheRewards()
	{
		MainUIController menu = OpenRanking(StartMenu());
		var personal = Section<UIRankingHome_Component_PersonalRank>();
		// The home shows thousands separators, but the leaderboard below does not.
		Assert.Equal("5,400", personal.totalScore_Label.text);
		Assert.Equal("3", personal.myRank_Label.text); // Sora 9100 and Nico 7600 score more
		Assert.True(personal.rewardAlert_GO.activeSelf);
		Assert.Equal(new[] { "2,100", "1,800", "1,500" }, UnityEngine.Object.FindObjectsOfType<UIRankingHome_BestScore>().Select(b => b.score_Label.text));

		personal.OnClicked_WorldRank();
		Engine.Step(60);
		Assert.Equal(MainUIController.MainUIPage.RANKING_LEADERBOARD, menu.currentPage);
		Assert.Equal(new[] { "Sora 9100", "Nico 7600", "Player 5400", "Kai 3000", "Ivy 1200" }, Rows());
		var board = (UIRankingLeaderboard)menu.currentPageObject;
		Assert.Equal(new[] { "5400", "3" }, new[] { board.scoreLabel.text, board.rankLabel.text }); // the player's own
		Assert.True(board.toButton.gameObject.activeSelf);

		menu.PageShow(MainUIController.MainUIPage.RANKING);
		Engine.Step(60);
		Section<UIRankingHome_Component_PersonalRank>().OnClicked_Rewards();
		Engine.Step(60);
		Assert.Equal(MainUIController.MainUIPage.RANKING_REWARD, menu.currentPage);
		// The personal rewards' thresholds are 3000, 5000 and 8000 points, against the player's
		// 5400.
		Assert.Equal(new[] { 3000, 5000, 8000 }.Select(p => StringDefine.TITLE_RANKING_PRIZE_SCORE_NAME + " " + p), UnityEngine.Object.FindObjectsOfType<RankingSlot>().Select(s => s.nameLabel.text));
		Assert.Equal(new[] { false, false, true }, UnityEngine.Object.FindObjectsOfType<RankingSlot>().Select(s => s.notFinishText.activeSelf)); // 8000 not reached
		((UIRankingPrize)menu.currentPageObject).onClickButton(1);
		// Button 1 switches to the rank rewards. Only the rows still active are read.
		Assert.Equal(new[] { "1-3", "4-10" }.Select(r => string.Format(StringDefine.TITLE_RANKING_PRIZE_RANK_NAME, r)), UnityEngine.Object.FindObjectsOfType<RankingSlot>().Where(s => s.gameObject.activeInHierarchy).Select(s => s.nameLabel.text));
	}

	[Theory]
	[InlineData(false, 1641, 0, 500, 0, 0)] // 3000 points reached: 500 coins
	[InlineData(false, 1643, 3003, 0, 0, 0)] // 8000 not reached
	[InlineData(false, 1699, 3002, 0, 0, 0)] // no such reward
	[InlineData(true, (int)Stage.RankRewardType.PERSONAL, 0, 500, 5, 1)] // both score rewards reached
	[InlineData(true, (int)Stage.RankRewardType.RANK, 0, 0, 10, 0)] // rank 3: the top-3 reward
	[InlineData(true, (int)Stage.RankRewardType.FRIEND, 3002, 0, 0, 0)] // the event has none
	public void RankingRewardsAreCollectedOnceEach(bool all, int which, int error, int coins, int diamonds, int pieces)
	{
		// here the 5000 points' reward also gives an Iron Sword
		MainUIController menu = OpenRanking(StartMenu("\"totalPoint\": 5000, \"reward\": [ { \"rewardType\": 5, \"value\": 5 } ]",
			"\"totalPoint\": 5000, \"reward\": [ { \"rewardType\": 5, \"value\": 5 }, { \"rewardType\": 4, \"value\": 201 } ]"));
		Catcher catcher = Catch(ServerEvent.COLLECT_RANKING_REWARD);
		Action collect = () => { if (all) ServerConnection.GetInstance().CollectAllRankingReward((Stage.RankRewardType)which); else ServerConnection.GetInstance().CollectRankingReward(which); };

		ServerEvent e = Call(catcher, collect);
		Assert.Equal(error, e.error?.errorCode ?? 0);
		// The profile is reloaded before its coins and diamonds are read.
		ServerConnection.GetInstance().LoadPlayerInfo();
		// The seed gives 5000 coins, 50 diamonds and 7 equipment pieces, so a refusal leaves
		// exactly these.
		Assert.Equal(5000 + coins, GlobalData.GetInstance().playerProfile.coin);
		Assert.Equal(50 + diamonds, GlobalData.GetInstance().playerProfile.diamond);
		Assert.Equal(7 + pieces, ServerConnection.GetInstance().NumberOfEquips());
		if (error != 0) return;

		// A reward already collected is refused with 3003 and adds nothing more.
		Assert.Equal(3003, Call(catcher, collect).error.errorCode); // again: already collected
		// With every personal reward collected, the home's reward alert goes away.
		if (all && which == (int)Stage.RankRewardType.PERSONAL)
		{
			menu.PageShow(MainUIController.MainUIPage.MAIN);
			Engine.Step(60);
			OpenRanking(menu);
			Assert.False(Section<UIRankingHome_Component_PersonalRank>().rewardAlert_GO.activeSelf);
		}
	}

	[Fact]
	public void CoopLeaderboardListsTheWorldThenThePlayerAndFriends()
	{
		// Changes the event's type from 1 to 4, which the home shows as the cooperation section.
		MainUIController menu = OpenRanking(StartMenu("\"stageRankID\": 1631, \"stageID\": 1601, \"type\": 1", "\"stageRankID\": 1631, \"stageID\": 1601, \"type\": 4"));
		var coop = Section<UIRankingHome_Component_CooperationRank>();
		// The personal section is absent or hidden for this event.
		Assert.False(UnityEngine.Object.FindObjectOfType<UIRankingHome_Component_PersonalRank>()?.gameObject.activeInHierarchy ?? false);
		// 9100 + 7600 + 5400 + 3000 + 1200 = 26,300.
		Assert.Equal("26,300", coop.worldScore_Label.text); // all five players' points
		Assert.Equal("2", coop.friendRank_Label.text); // Sora 9100, the player 5400, Kai 3000
		// 9100 + 5400 + 3000 = 17,500.
		Assert.Equal("17,500", coop.friendScore_Label.text);

		coop.OnClicked_WorldRank();
		Engine.Step(60);
		Assert.IsType<UIRankingCoopLeaderboard_MainUICanvas>(menu.currentMainUICanvas);
		Assert.Equal(new[] { "1 Sora", "2 Nico", "3 Player", "4 Kai", "5 Ivy" }, CoopRows());

		menu.currentMainUICanvas.OnClickBack();
		Engine.Step(60);
		Section<UIRankingHome_Component_CooperationRank>().OnClicked_FriendRank();
		Engine.Step(60);
		Assert.Equal(new[] { "1 Sora", "2 Player", "3 Kai" }, CoopRows());
	}

	static string[] CoopRows() { return UnityEngine.Object.FindObjectsOfType<UIRankingCoopLeaderboard_ListViewObject>().Select(o => o.rank_Label.text + " " + o.title_Label.text).ToArray(); }
}
