using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewards and messages: the gift box, the achievements, bonus codes (the older pages the menu opens for them), the
/// camp's daily gift, the login rewards and the messages, against the game server stand-in's seed (rows 1501-1512).
/// </summary>
public class RewardTests : PlayerTest
{
	/// <summary>The seeded player starts the game from the cover page (log in, sync) and reaches the main menu.</summary>
	MainUIController LogIn()
	{
		// Serves only when no server is up, so a test that served a changed seed before logging in
		// keeps its change.
		if (server == null) Serve();
		return PlayerTest.LogIn();
	}

	static void Open(MainUIController menu, MainUIController.MainUIPage page)
	{
		Assert.True(menu.PageShow(page));
		// Waits for the fade to end as well, so the page object is read once it is in place.
		BattleTests.StepUntil(() => menu.currentPage == page && !menu.fading);
	}

	/// <summary>The reward popup that opens next: the name and quantity of each of its rows; then it is closed with its OK button.</summary>
	static string[] TakeRewardPopup()
	{
		MainUIRewardPopup popup = null;
		// The rows are read only when the popup is no longer busy.
		BattleTests.StepUntil(() => (popup = UnityEngine.Object.FindObjectOfType<MainUIRewardPopup>()) != null && !popup.isBusy);
		string[] rows = popup.GetComponentsInChildren<MainUIRewardPopup_ItemRow>().Select(r => r.name_Label.text + " " + r.quantity_Label.text).ToArray();
		popup.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button01.onClick.Invoke();
		// Unity's == is true for a destroyed object, so this waits until the popup is gone.
		BattleTests.StepUntil(() => popup == null);
		return rows;
	}

	/// <summary>The alert the menu shows next (its text); then it is closed, its text left empty for the next one.</summary>
	static string Alert(MainUIController menu)
	{
		UIAlertPopup alert = menu.uIAlertPopup;
		// The text must be non-empty as well as shown. The text is cleared after each alert, so
		// the next call cannot read the previous alert's text while the popup is still up.
		BattleTests.StepUntil(() => alert.gameObject.activeSelf && alert.mainText.text != "");
		string text = alert.mainText.text;
		menu.hideAlertPopup();
		alert.mainText.text = "";
		return text;
	}

	/// <summary>Calls the server through ServerConnection and waits for the event of its answer.</summary>
	static ServerEvent Answer(string eventType, Action request)
	{
		// A fresh listener object for each call. It is removed after the first answer, so a later
		// call does not see this call's events.
		var caught = new GameObject("caught").AddComponent<CaughtEvents>();
		// The listener is named by a string, so CaughtEvents.Caught must keep that name.
		EventManager.GetInstance().addEventListener(eventType, caught.gameObject, "Caught");
		request();
		BattleTests.StepUntil(() => caught.events.Count > 0);
		EventManager.RemoveAllEventListeners(caught.gameObject);
		return caught.events[0];
	}

	static UserSyncData Player { get { return DB.GetInstance().getUser(); } }

	int Sent(string endpoint, string action) { return server.Received.Count(r => r.endpoint == endpoint && r.action == action); }

	[Fact]
	public void GiftBoxCollectsOneGiftThenAllTheRest()
	{
		MainUIController menu = LogIn();
		Open(menu, MainUIController.MainUIPage.GIFTBOX);
		UIGiftBox page = Assert.IsType<UIGiftBox>(menu.currentPageObject);
		GiftBoxSlot[] slots = UnityEngine.Object.FindObjectsOfType<GiftBoxSlot>();
		// Sorted, so the assert does not rest on the order FindObjectsOfType returns.
		Assert.Equal(new[] { "A new friend", "Diamonds for you", "Welcome gift" }, slots.Select(s => s.nameLabel.text).OrderBy(n => n));

		// The row's own click handler, given no pointer data.
		slots.Single(s => s.nameLabel.text == "Diamonds for you").button.OnPointerClick(null); // the row tapped
		Assert.Equal(new[] { "星石 x10" }, TakeRewardPopup());
		// Exactly one "get" request, for gift 1502.
		Assert.Equal(1502, (int)server.Received.Single(r => r.action == "get").body["giftID"]);
		// 60 is the seed's 50 diamonds plus the gift's 10.
		Assert.Equal(60, Player.diamond);
		Assert.Equal("60", menu.uIPlayerInfo.diamondLabel.text);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<GiftBoxSlot>().Length);

		int heroes = ServerConnection.GetInstance().NumberOfHeroes();
		page.collectAllButton.onClick.Invoke();
		// Collect all takes the two gifts left in one request and shows them in one popup.
		Assert.Equal(new[] { "金幣 x500", "Flame Archer x1" }, TakeRewardPopup());
		// 5000 + 500.
		Assert.Equal(5500, Player.money);
		Assert.Equal(heroes + 1, ServerConnection.GetInstance().NumberOfHeroes());
		Assert.Empty(ServerConnection.GetInstance().GetGiftList());
		Assert.False(page.collectAllButton.gameObject.activeSelf);
		Assert.True(page.noGiftText.activeSelf);
	}

	/// <summary>A gift that would not fit in the bag is refused, alone or with the others, and stays in the gift box.</summary>
	[Fact]
	public void FullBagRefusesTheHeroGift()
	{
		// Cuts the seed's hero slots from 50 to 3 by text replacement, so the hero gift finds no
		// room.
		Serve("\"heroSlot\": 50", "\"heroSlot\": 3"); // the seed's bag holds 3 heroes
		MainUIController menu = LogIn();
		Open(menu, MainUIController.MainUIPage.GIFTBOX);
		UIGiftBox page = (UIGiftBox)menu.currentPageObject;

		UnityEngine.Object.FindObjectsOfType<GiftBoxSlot>().Single(s => s.nameLabel.text == "A new friend").onClickGet();
		Assert.Equal(StringDefine.ALERT_HERO_EQ_SLOT_FULL, Alert(menu));
		page.onClickCollectAll();
		Assert.Equal(StringDefine.ALERT_HERO_EQ_SLOT_FULL, Alert(menu));

		// Nothing is given: all three gifts stay, and the coin gift taken with the refused hero
		// gift is not paid either.
		Assert.Equal(3, ServerConnection.GetInstance().GetGiftList().Count);
		Assert.Equal(5000, Player.money);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<GiftBoxSlot>().Length);
	}

	[Fact]
	public void AchievementsCollectADoneOne()
	{
		MainUIController menu = LogIn();
		Open(menu, MainUIController.MainUIPage.ACHIEVEMENT);
		UIAchievement page = Assert.IsType<UIAchievement>(menu.currentPageObject);
		// The opening tab lists only the one achievement still in progress.
		AchievementSlot doing = UnityEngine.Object.FindObjectsOfType<AchievementSlot>().Single();
		Assert.Equal("Monster hunter", doing.nameLabel.text);
		Assert.Equal("3/10", doing.processLabel.text);

		page.onClickBtn(1); // the done ones, those to collect first
		// Sorted by slotTag, the order the page lays its slots out in.
		AchievementSlot[] done = UnityEngine.Object.FindObjectsOfType<AchievementSlot>().OrderBy(s => s.slotTag).ToArray();
		Assert.Equal(new[] { "Chapter 1 cleared", "Three heroes", "Stronger" }, done.Select(s => s.nameLabel.text));
		// "Stronger" shows no get button; the server refuses it further down.
		Assert.Equal(new[] { true, true, false }, done.Select(s => s.getButton.activeSelf));

		done[0].onClickGet();
		// 5000 + 1000 = 6000.
		Assert.Equal(new[] { "金幣 x1,000" }, TakeRewardPopup());
		Assert.Equal(1501, (int)server.Received.Single(r => r.endpoint == "ach").body["achievementID"]);
		Assert.Equal(6000, Player.money);
		// Once collected, "Chapter 1 cleared" sorts after "Three heroes", which is still to
		// collect.
		Assert.Equal(new[] { "Three heroes", "Chapter 1 cleared", "Stronger" },
			UnityEngine.Object.FindObjectsOfType<AchievementSlot>().OrderBy(s => s.slotTag).Select(s => s.nameLabel.text));

		// one already collected is refused by the server
		UnityEngine.Object.FindObjectsOfType<AchievementSlot>().Single(s => s.nameLabel.text == "Stronger").onClickGet();
		Assert.Equal(string.Format(StringDefine.SPECIAL_ERROR_WITH_LOGID, 3000), Alert(menu));
		Assert.Equal(6000, Player.money);
	}

	/// <summary>Collect all (API.Achievement.CollectAll) takes every done achievement not collected yet, once.</summary>
	[Fact]
	public void CollectAllAchievementsTakesTheDoneOnesOnce()
	{
		LogIn();
		var got = new List<UserAssetCollection>();
		// The first callback gets the answer. The failure callback does nothing, so a refusal
		// shows up as the wait below timing out.
		new API.Achievement.CollectAll(got.Add, () => { });
		BattleTests.StepUntil(() => got.Count == 1);
		// One answer carries every done achievement's rewards: 1000 coins and 5 diamonds.
		Assert.Equal(new[] { "COIN 1000", "DIAMOND 5" }, got[0].userAssets.Select(a => a.type + " " + a.quantity));
		Assert.Equal(6000, Player.money);
		Assert.Equal(55, Player.diamond);
		Assert.All(DB.GetInstance().GetAllAchievements().Where(a => a.completed), a => Assert.True(a.collected));

		// Nothing is left to collect, so the server answers with the same 3000 as for a single
		// collected achievement.
		ServerEvent again = Answer(ServerEvent.COLLECT_ACHIEVEMENT, () => ServerConnection.GetInstance().CollectAchievementAll());
		Assert.Equal(3000, again.error.errorCode);
	}

	[Fact]
	public void BonusCodeGivesItsRewards()
	{
		MainUIController menu = LogIn();
		Open(menu, MainUIController.MainUIPage.COUPON);
		UICoupon page = Assert.IsType<UICoupon>(menu.currentPageObject);

		// An empty field is refused before any request is sent.
		page.onClickButton(); // nothing typed: refused here
		Assert.Equal(StringDefine.ALERT_REDEEM_FAIL, Alert(menu));
		Assert.Equal(0, Sent("acc", "redeem"));

		page.inputField.text = "spring2024";
		page.onClickButton();
		Assert.Equal(new[] { "金幣 x500", "裝備 x1" }, TakeRewardPopup()); // 500 coins and an equipment
		// The field is cleared after a code is taken.
		Assert.Equal("", page.inputField.text);
		Assert.Equal(5500, Player.money);
		Assert.Contains(ServerConnection.GetInstance().GetEquipmentList(), e => e.equipmentID == 201 && e.equipBagID > 12);
	}

	[Theory]
	[InlineData(null, "NOPE", "ALERT_REDEEM_FAIL")]
	[InlineData(null, "OLDFRIEND", "ALERT_REDEEM_USED")]
	[InlineData("WELCOME", "WELCOME", "ALERT_REDEEM_USED")]
	[InlineData("WELCOME", "WELCOMEBACK", "ALERT_REDEEM_SAME_TYPE_USED")]
	public void BonusCodeRefusals(string first, string code, string alert)
	{
		MainUIController menu = LogIn();
		Open(menu, MainUIController.MainUIPage.COUPON);
		UICoupon page = (UICoupon)menu.currentPageObject;
		if (first != null)
		{
			page.inputField.text = first;
			page.onClickButton();
			// The first code is redeemed and its popup closed before the code under test is typed.
			TakeRewardPopup();
		}
		int diamond = Player.diamond;

		page.inputField.text = code;
		page.onClickButton();
		// The alert's name is looked up as a static property of StringDefine. A field of that name
		// is not found, and the test fails on a null reference.
		Assert.Equal((string)typeof(StringDefine).GetProperty(alert).GetValue(null), Alert(menu));
		// A refused code changes no diamonds.
		Assert.Equal(diamond, Player.diamond);
	}

	[Fact]
	public void CampPlantGivesTheDailyGiftOnceADay()
	{
		MainUIController menu = LogIn();
		Open(menu, MainUIController.MainUIPage.CAMP);
		UICamp_MainUICanvas camp = Assert.IsType<UICamp_MainUICanvas>(menu.currentMainUICanvas);
		Assert.True(camp.dialyGiftControl.ready_GO.activeSelf);

		camp.plantButton.OnClicked();
		// 5000 + 300 coins and 50 + 3 diamonds.
		Assert.Equal(new[] { "金幣 x300", "星石 x3" }, TakeRewardPopup());
		Assert.Equal(5300, Player.money);
		Assert.Equal(53, Player.diamond);
		AssertCountsDownToTomorrow(camp);

		camp.plantButton.OnClicked(); // not ready again before tomorrow: nothing asked
		// Gives any request time to go out before the count.
		Engine.Step(30);
		Assert.Equal(1, Sent("dailyGift", "open"));

		// a new start of the game the same day: the synced dailyGift row keeps the plant counting down
		string data = Application.persistentDataPath;
		Engine.Reset();
		Program.Setup(data);
		menu = PlayerTest.LogIn();
		Open(menu, MainUIController.MainUIPage.CAMP);
		camp = Assert.IsType<UICamp_MainUICanvas>(menu.currentMainUICanvas);
		AssertCountsDownToTomorrow(camp);
		camp.plantButton.OnClicked();
		Engine.Step(30);
		Assert.Equal(1, Sent("dailyGift", "open"));
		Assert.Equal(5300, Player.money);
	}

	/// <summary>The plant is not ready: its label counts down (hh:mm:ss) to the next day.</summary>
	static void AssertCountsDownToTomorrow(UICamp_MainUICanvas camp)
	{
		Assert.False(camp.dialyGiftControl.ready_GO.activeSelf);
		DateTime now = TimerController.getInstance().getCurrentTime();
		// TimeSpan.Parse reads the label's hh:mm:ss. The 2 seconds allow for time passing between
		// the label's update and this read. At 22:00:00 the label reads about 02:00:00.
		Assert.InRange(TimeSpan.Parse(camp.dialyGiftControl.timeLeft_Text.text), now.Date.AddDays(1) - now - TimeSpan.FromSeconds(2), now.Date.AddDays(1) - now + TimeSpan.FromSeconds(2));
	}

	/// <summary>The login rewards: no page of the game asks for them; ServerConnection.RecheckLoginReward does.</summary>
	[Fact]
	public void LoginRewardOfTheNextDayIsGivenOnce()
	{
		LogIn();
		ServerConnection connection = ServerConnection.GetInstance();
		// Day 2 is given: the list then holds days 1 and 2, and the coins rise from 5000 to 5400.
		Assert.Equal(ServerEvent.ServerResultCode.SUCCESS, Answer(ServerEvent.RECHECK_LOGIN_REWARD, () => connection.RecheckLoginReward(2)).result);
		Assert.Equal(new[] { 1, 2 }, connection.GetLoginRewardList().Select(r => r.day));
		Assert.Equal(5400, Player.money);

		// refused: a day already given, the next one on the same day, a day the calendar has not
		foreach (int day in new[] { 2, 3, 9 })
			Assert.NotNull(Answer(ServerEvent.RECHECK_LOGIN_REWARD, () => connection.RecheckLoginReward(day)).error);
		Assert.Equal(5400, Player.money);
		Assert.Equal(2, connection.GetLoginRewardList().Count);
	}

	/// <summary>The messages: no page of the game shows them; ServerConnection's read, remove and send ask the server.</summary>
	[Fact]
	public void MessagesAreReadRemovedAndSent()
	{
		MainUIController menu = LogIn();
		ServerConnection connection = ServerConnection.GetInstance();
		RuntimeFriendMessageTable messages = Game.runtimeData.db.friendMessageTable;
		// Two incoming messages are unread in the seed.
		Assert.Equal(2, messages.Count(m => !m.isSentFromMe && !m.serverIsRead));
		int requests = Game.runtimeData.db.friendRequestTable.GetAllIncomingRequest().Count;
		// Button 5's red dot counts incoming friend requests plus unread messages.
		Assert.Equal((requests + 2).ToString(), menu.menuButtons[5].redDot.number_Label.text); // the social button: friend requests and unread messages

		Assert.Null(Answer(ServerEvent.READ_MESSAGE, () => connection.ReadMessage(new List<int> { 1501 })).error);
		Assert.True(messages.FindByKey(1501).serverIsRead);
		Assert.Null(Answer(ServerEvent.REMOVE_MESSAGE, () => connection.RemoveMessage(1502)).error);
		Assert.Null(messages.FindByKey(1502));
		Assert.Null(Answer(ServerEvent.SEND_MESSAGE, () => connection.SendMessageToFriend(2001, "See you at the gate")).error);
		Assert.Contains(server.Received, r => r.action == "send" && (string)r.body["message"] == "See you at the gate");
		// Two outgoing: the seed's 1503, which is the player's own, and the one just sent.
		Assert.Equal(2, messages.GetOutgoingMessageCount());
		Open(menu, MainUIController.MainUIPage.GIFTBOX); // a page switch counts the red dots again
		// With 1501 read and 1502 removed, only the friend requests are left in the count.
		Assert.Equal(requests.ToString(), menu.menuButtons[5].redDot.number_Label.text);
	}

	/// <summary>Refused: reading a message that is not to the player, removing an unknown one, sending to a player who is not a friend, an empty message.</summary>
	[Fact]
	public void MessageRefusals()
	{
		LogIn();
		ServerConnection connection = ServerConnection.GetInstance();
		Assert.Equal(3002, Answer(ServerEvent.READ_MESSAGE, () => connection.ReadMessage(new List<int> { 1503 })).error.errorCode);
		Assert.Equal(3002, Answer(ServerEvent.REMOVE_MESSAGE, () => connection.RemoveMessage(1599)).error.errorCode);
		Assert.Equal(3002, Answer(ServerEvent.SEND_MESSAGE, () => connection.SendMessageToFriend(2002, "Hello")).error.errorCode);
		// A message of only a blank is refused as empty, with 3003 rather than 3002.
		Assert.Equal(3003, Answer(ServerEvent.SEND_MESSAGE, () => connection.SendMessageToFriend(2001, " ")).error.errorCode);
		// No refusal adds or removes a message: the seed's three stay.
		Assert.Equal(3, Game.runtimeData.db.friendMessageTable.Count(m => true));
	}
}

/// <summary>Keeps the server events sent to it (a listener as the game's pages are).</summary>
public class CaughtEvents : MonoBehaviour
{
	public readonly List<ServerEvent> events = new List<ServerEvent>();

	/// <summary>
	/// Must stay public and named Caught, the name the listener is added under.
	/// </summary>
	public void Caught(ServerEvent e) { events.Add(e); }
}
