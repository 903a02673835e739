using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Page = MainUIController.MainUIPage;

/// <summary>The shop (the bottom bar's shop button and its doors), the gacha, diamonds bought in the store, and the exchange.</summary>
public class ShopTests : PlayerTest
{
	/// <summary>
	/// Reads through the singleton on every access, so each assert sees the profile as it stands at
	/// that moment.
	/// </summary>
	static PlayerProfile Profile { get { return GlobalData.GetInstance().playerProfile; } }

	/// <summary>The seeded player (the seed's tables changed as asked) starts the game and reaches the main screen.</summary>
	MainUIController StartMenu(Action<JsonObject> changeTables = null)
	{
		if (changeTables == null) Serve(); else Serve(changeTables);
		// Seeds the server's random picks so that they repeat on every run. The gacha test expects
		// one particular hero from this seed.
		server.Random = new System.Random(14);
		return LogIn();
	}

	static T Open<T>(MainUIController menu, Page page, Action click) where T : MainUI
	{
		click();
		// The page object is read only once the fade has ended. Until then, currentPageObject may
		// still be the page being left.
		BattleTests.StepUntil(() => menu.currentPage == page && !menu.fading, () => menu.currentPage.ToString());
		return Assert.IsAssignableFrom<T>(menu.currentPageObject);
	}

	/// <summary>The shop menu of the bottom bar, then one of its doors.</summary>
	static T OpenShop<T>(MainUIController menu, Page page, Func<UIShop, Action> door) where T : MainUI
	{
		// Bottom-bar button 4 is the shop. Every door is reached from the shop menu it opens.
		UIShop shop = Open<UIShop>(menu, Page.SHOP_MENU, () => menu.menuButtons[4].GetComponent<Button>().onClick.Invoke());
		return Open<T>(menu, page, door(shop));
	}

	int Requests(string endpoint, string action)
	{
		// Counts every matching request since the server started. Tests use it to prove that
		// nothing further was sent.
		return server.Received.Count(r => r.endpoint == endpoint && r.action == action);
	}

	JsonObject LastRequest(string endpoint, string action)
	{
		// LINQ's Last throws when no request matched, so asking for a request that was never sent
		// fails the test.
		return server.Received.Last(r => r.endpoint == endpoint && r.action == action).body;
	}

	static void Confirm(MainUIController menu)
	{
		// Asserts that a confirmation is showing before pressing its right button. A step that
		// should ask first but does not fails here.
		Assert.True(menu.uIAlertPopup.gameObject.activeSelf);
		menu.uIAlertPopup.OnClickRightButton();
	}

	static int Heroes(int cardID)
	{
		// Counts the heroes of this card in the player's bag, as the client holds it.
		return ServerConnection.GetInstance().GetHeroesList().Count(h => h.cardID == cardID);
	}

	[Fact]
	public void CoinShopSellsCoinsForDiamonds()
	{
		MainUIController menu = StartMenu();
		UIShopBuyCoin coinShop = OpenShop<UIShopBuyCoin>(menu, Page.SHOPBUYCOIN, shop => shop.onClickBuyCoin);
		Assert.Equal("$1,000", coinShop.coinLabel[0].text);
		Assert.Equal("5", coinShop.diamondLabel[0].text);

		// Collects error logs for the whole purchase. A coroutine that fails on a hidden object
		// shows only as a logged error.
		var errors = new System.Collections.Generic.List<string>();
		Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += onLog;
		coinShop.onClickBuy();
		Confirm(menu);
		// The seed gives 5000 coins and 50 diamonds. 5000 + 1000 = 6000 coins, and 50 − 5 = 45
		// diamonds.
		BattleTests.StepUntil(() => Profile.coin == 6000);
		// A few more frames so that a late error is still logged before the handler is removed.
		Engine.Step(5);
		// Removed so that the static log event stops adding to this list after the test.
		Application.logMessageReceived -= onLog;
		Assert.Empty(errors); // no coroutine started on the shop's NPC, which this page does not show

		Assert.Equal(45, Profile.diamond);
		Assert.Equal(1440, (int)LastRequest("shop", "buy")["shopItemID"]);
		// The player bar's label follows the profile a few frames later, so it is waited for
		// separately.
		BattleTests.StepUntil(() => menu.uIPlayerInfo.coinLabel.text == "6,000");
	}

	[Fact]
	public void StoreItemIsSoldOnceUntilTheStoreIsRefreshed()
	{
		MainUIController menu = StartMenu();
		UIShopStore store = OpenShop<UIShopStore>(menu, Page.SHOPSTORE, shop => shop.onClickStore);
		// the countdown to the store's own refresh runs; the shop menu synced the shops once
		Engine.Step(100);
		Assert.Matches(@"^\d\d:\d\d:\d\d$", store.timerLabel.text);
		// Opening the shop menu and then the store sends only one sync between them.
		Assert.Equal(1, Requests("shop", "sync"));
		// Re-reads the list on each call, so later asserts see the item as the latest answer left
		// it.
		Func<ShopItemData> archer = () => ServerConnection.GetInstance().GetShopItems(ShopData.ShopType.NORMAL).Single(x => x.shopItemID == 1);
		// the archer's row as the store lists it; a tap on it asks to buy
		Func<ShopSlot> archerRow = () => menu.uIShopScrollView.GetComponentsInChildren<ShopSlot>()
			.Single(s => s.button.buttonTag == ServerConnection.GetInstance().GetShopItems(ShopData.ShopType.NORMAL).FindIndex(x => x.shopItemID == 1));
		// A row's buttonTag is its item's index in the NORMAL list, which is how the row is found.
		Assert.Equal("500", archerRow().price[0].text);

		archerRow().button.OnPointerClick(null);
		Confirm(menu);
		// The seed already holds one hero of card 102, so the purchase makes two.
		BattleTests.StepUntil(() => Heroes(102) == 2);
		// 5000 − 500 = 4500 coins.
		Assert.Equal(4500, Profile.coin);
		Assert.False(archer().hasStock);
		Assert.True(archerRow().soldOutSprite.activeSelf);

		// sold out: no confirmation, nothing sent
		archerRow().button.OnPointerClick(null);
		Assert.False(menu.uIAlertPopup.gameObject.activeSelf);
		Assert.Equal(1, Requests("shop", "buy"));

		// The refresh is paid in diamonds: 50 − 5 = 45. It restocks the sold-out item.
		store.onClickRefresh();
		Confirm(menu);
		BattleTests.StepUntil(() => archer().hasStock);
		Assert.Equal(45, Profile.diamond);
		Assert.Equal(1, (int)LastRequest("shop", "refresh")["shopID"]);

		// the main screen shows no row of the store
		menu.menuButtons[0].GetComponent<Button>().onClick.Invoke();
		BattleTests.StepUntil(() => menu.currentPage == Page.MAIN && !menu.fading, () => menu.currentPage.ToString());
		// FindObjectsOfType returns only active objects, so this checks that no store row is left
		// showing.
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ShopSlot>());
	}

	[Fact]
	public void SlotShopOfTheFullBagPopupAddsHeroSlots()
	{
		MainUIController menu = StartMenu();
		// the slot-full popup's "buy slots" button
		UIShopBuySlot slotShop = Open<UIShopBuySlot>(menu, Page.SHOPBUYSLOT, () => menu.PageShow(Page.SHOP_GENERAL, true, ShopData.ShopType.SLOT));
		Assert.Equal("50", slotShop.heroFromLabel.text);
		Assert.Equal("55", slotShop.heroToLabel.text);

		slotShop.btn[0].OnPointerClick(null);
		Confirm(menu);
		BattleTests.StepUntil(() => slotShop.heroFromLabel.text == "55");

		Assert.Equal("60", slotShop.heroToLabel.text);
		Assert.Equal(55, Profile.heroSlot);
		// Five slots cost 10 diamonds: 50 − 10 = 40.
		Assert.Equal(40, Profile.diamond);
	}

	[Fact]
	public void LuckyBagTicketGivesAHeroAndAnEquipment()
	{
		MainUIController menu = StartMenu();
		UIShopLuckyBag luckyBag = OpenShop<UIShopLuckyBag>(menu, Page.SHOPLUCKYBAG, shop => shop.onClickLuckyBag);
		Assert.Equal("1", luckyBag.ticketLabel.text);
		int heroes = ServerConnection.GetInstance().NumberOfHeroes(), equips = ServerConnection.GetInstance().NumberOfEquips();

		luckyBag.onClickBuy();
		// The seed holds one ticket. The label reaching 0 marks the answer as handled.
		BattleTests.StepUntil(() => luckyBag.ticketLabel.text == "0");

		Assert.Equal(heroes + 1, ServerConnection.GetInstance().NumberOfHeroes());
		Assert.Equal(equips + 1, ServerConnection.GetInstance().NumberOfEquips());
		Assert.True(menu.uIShopLuckyBagPage.gameObject.activeSelf);

		// no ticket left: told so, nothing sent
		luckyBag.onClickBuy();
		Assert.Equal(StringDefine.ALERT_INSUFFICIENT_MYSTERYBAGTICKET, menu.uIAlertPopup.mainText.text);
		// The second tap is stopped on the client, so the one request is still the first.
		Assert.Equal(1, Requests("shop", "mysteryBag"));
	}

	[Fact]
	public void ApRecoverPopupOfThePlayerBarBuysAp()
	{
		MainUIController menu = StartMenu();
		// Menu button 7 is the player bar's AP entry, which opens the recover popup.
		menu.OnClickMenuButton(7);
		Engine.Step(30);
		MainUIApRecoverPopup popup = UnityEngine.Object.FindObjectOfType<MainUIApRecoverPopup>();

		popup.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button02.onClick.Invoke();
		// The AP purchase is paid by the same 50 − 5 diamonds.
		BattleTests.StepUntil(() => Profile.diamond == 45);

		Assert.Equal("30/30", menu.uIPlayerInfo.apLabel.text); // filled to the maximum, not past it
		Assert.Equal(7, (int)LastRequest("shop", "buy")["shopItemID"]);
	}

	[Fact]
	public void DiamondsAreDeliveredOnlyForAPurchaseTheStoreHasBeenPaidFor()
	{
		MainUIController menu = StartMenu();
		UIShopBuyDiamond diamondShop = OpenShop<UIShopBuyDiamond>(menu, Page.SHOPBUYDIAMOND, shop => shop.onClickDiamond);
		Assert.Equal(new[] { "60 Diamonds", "330 Diamonds" }, diamondShop.iapData.Select(x => x.title));
		IAPDataContent sixty = diamondShop.iapData[0].iAPDataContent;

		// the store has not been paid: the purchase ends as cancelled (3995) and the server hears nothing
		diamondShop.OnClickListIcon(null, sixty);
		// Frames for the cancelled purchase to end. No request and no diamonds should follow.
		Engine.Step(30);
		Assert.Equal(0, Requests("iap", "purchase"));
		Assert.Equal(50, Profile.diamond);

		// the test pays the store
		AndroidInAppPurchaseManager.instance.inventory.purchases.Add(new GooglePurchaseTemplate { SKU = sixty.productID });
		diamondShop.OnClickListIcon(null, sixty);
		// 50 + 60 = 110 diamonds.
		BattleTests.StepUntil(() => Profile.diamond == 110);

		Assert.Equal(sixty.productID, (string)LastRequest("iap", "purchase")["productID"]);
		// The delivered purchase is consumed, so the inventory empties and the purchase cannot be
		// delivered twice.
		BattleTests.StepUntil(() => AndroidInAppPurchaseManager.instance.inventory.purchases.Count == 0);
	}

	[Fact]
	public void TopBarDiamondButtonOpensTheDiamondPage()
	{
		MainUIController menu = StartMenu();
		Open<UIShopBuyDiamond>(menu, Page.SHOP_IAP, () => menu.OnClickMenuButton(8));
		Assert.Equal(new[] { "60 Diamonds US$0.99", "330 Diamonds US$4.99" }, UnityEngine.Object.FindObjectsOfType<BuyDiamondSlot>()
			.OrderBy(s => s.slotId).Select(s => s.nameLabel[0].text + " " + s.price[0].text));
	}

	[Fact]
	public void StarterKitIsSoldOnceAndAPurchaseOfItAgainIsConsumed()
	{
		MainUIController menu = StartMenu();
		UIShop shop = Open<UIShop>(menu, Page.SHOP_MENU, () => menu.menuButtons[4].GetComponent<Button>().onClick.Invoke());
		Assert.True(shop.starterKitButton.activeSelf);
		shop.onClickStarterKit();
		UIStarterKitPopup popup = null;
		BattleTests.StepUntil(() => (popup = UnityEngine.Object.FindObjectOfType<UIStarterKitPopup>()) != null);
		Assert.Equal("US$1.99", popup.priceLabel.text);

		// Both rounds expect 150. The first delivers 100 (50 + 100), and the second delivers
		// nothing.
		foreach (int expectedDiamonds in new[] { 150, 150 })
		{
			AndroidInAppPurchaseManager.instance.inventory.purchases.Add(new GooglePurchaseTemplate { SKU = "com.seldenia.heroesflick.starterkit" });
			popup.onClickBuy();
			BattleTests.StepUntil(() => AndroidInAppPurchaseManager.instance.inventory.purchases.Count == 0);
			Assert.Equal(expectedDiamonds, Profile.diamond);
		}
		// the second answer was "already owned" (3007): the store's purchase is consumed, nothing is delivered
		Assert.Equal(2, Requests("iap", "purchase"));
		// The alert after the second purchase still reads as the success text, not as an error.
		Assert.Equal(StringDefine.ALERT_BUY_STARTER_KIT_SUCCRSS, menu.uIAlertPopup.mainText.text);
	}

	[Fact]
	public void GachaDrawPutsTheHeroInTheBagAndTheTreeRevealsIt()
	{
		MainUIController menu = StartMenu();
		UIGacha gacha = Open<UIGacha>(menu, Page.GACHA, () => menu.menuButtons[3].GetComponent<Button>().onClick.Invoke());
		GachaSlot diamondDraw = null;
		BattleTests.StepUntil(() => (diamondDraw = gacha.gachaSlotList.FirstOrDefault(s => s.gameObject.activeSelf)) != null);
		int heroes = ServerConnection.GetInstance().NumberOfHeroes();

		diamondDraw.onClickBuy(1);
		Confirm(menu);
		// The confirmation has already started the page change, so no click is needed here.
		GachaController tree = Open<GachaController>(menu, Page.GACHAPAGE, () => { });

		// One draw costs 5 diamonds: 50 − 5 = 45.
		Assert.Equal(45, Profile.diamond);
		Assert.Equal(string.Empty, Profile.nickname); // the updated user row has none: the bar's name swap reads it
		Assert.Equal(heroes + 1, ServerConnection.GetInstance().NumberOfHeroes());
		Assert.Equal(1401, (int)LastRequest("gacha", "draw")["drawCatID"]);

		// the player swipes the tree's mouth down once it waits for it
		BattleTests.StepUntil(() => tree.hand.activeSelf);
		// Frames for the tree to settle before the swipe starts.
		Engine.Step(30);
		// World points from y −1 down to −4 under the tree's camera make a downward drag on
		// screen.
		Vector3 from = tree.mCamera.WorldToScreenPoint(new Vector3(0.5f, -1f, 0f)), to = tree.mCamera.WorldToScreenPoint(new Vector3(0.5f, -4f, 0f));
		// Press, move and release each get their own frame so that the tree reads them as separate
		// inputs.
		Input.SimulateMouse(from, true);
		Engine.Step();
		Input.SimulateMouse(to, true);
		Engine.Step();
		Input.SimulateMouse(to, false);
		Engine.Step();
		// Either one ends the reveal. A new hero opens its profile rather than the OK button.
		BattleTests.StepUntil(() => tree.okButton.gameObject.activeSelf || menu.uIHeroProfile.gameObject.activeSelf);
		Assert.True(tree.heroSlotList[0].gameObject.activeSelf);
		// the seeded draw, Thunder Monk, is new: its profile shows, with its card's skills
		BattleTests.StepUntil(() => menu.uIHeroProfile.superSkillNameLabel.text != "");
		Assert.Equal(new[] { "Thunder Monk", "Thunder Palm / Lv 1", "Monk Leader" },
			new[] { menu.uIHeroProfile.nameLabel.text, menu.uIHeroProfile.superSkillNameLabel.text, menu.uIHeroProfile.leaderSkillNameLabel.text });

		tree.OnClickOK();
		BattleTests.StepUntil(() => menu.currentPage == Page.GACHA && !menu.fading);
	}

	/// <summary>A draw the player cannot pay (10 draws of 5 diamonds with 20) opens the diamond store; one the bag has no room for is refused by the server.</summary>
	[Theory]
	[InlineData(10, "diamond", 20)]
	[InlineData(1, "heroSlot", 3)]
	public void GachaDrawIsRefused(int amount, string userColumn, int value)
	{
		MainUIController menu = StartMenu(tables => tables["user"]["data"][0][userColumn] = value);
		UIGacha gacha = Open<UIGacha>(menu, Page.GACHA, () => menu.menuButtons[3].GetComponent<Button>().onClick.Invoke());
		GachaSlot diamondDraw = null;
		BattleTests.StepUntil(() => (diamondDraw = gacha.gachaSlotList.FirstOrDefault(s => s.gameObject.activeSelf)) != null);
		int heroes = ServerConnection.GetInstance().NumberOfHeroes(), diamonds = Profile.diamond;

		diamondDraw.onClickBuy(amount);
		// Too few diamonds is caught by the page, which opens the diamond store without a request.
		// Too few slots is left to the server.
		if (userColumn == "diamond")
		{
			Assert.True(menu.uIShopBuyDiamondPopup.gameObject.activeSelf);
			Assert.Equal(0, Requests("gacha", "draw"));
		}
		else
		{
			Confirm(menu);
			BattleTests.StepUntil(() => Requests("gacha", "draw") == 1 && menu.uIAlertPopup.gameObject.activeSelf);
			// The server's refusal code is shown in the alert text.
			Assert.Contains(GameServer.HeroSlotsFull.ToString(), menu.uIAlertPopup.mainText.text);
		}
		// A refused draw takes no diamonds and adds no hero, and the page stays on the gacha.
		Assert.Equal(diamonds, Profile.diamond);
		Assert.Equal(heroes, ServerConnection.GetInstance().NumberOfHeroes());
		Assert.Equal(Page.GACHA, menu.currentPage);
	}

	[Fact]
	public void ExchangeTakesTheListedHeroAndGivesTheReward()
	{
		// Adds a second hero of card 102 with bagID 99 as the one to be traded. The seed's own
		// hero of that card is not free to trade.
		MainUIController menu = StartMenu(tables => tables["bag"]["data"].AsArray().Add(JsonNode.Parse("{ \"bagID\": 99, \"cardID\": 102, \"cardNo\": 102, \"name\": \"{\\\"EN\\\":\\\"Flame Archer\\\"}\", \"rarity\": 3, \"level\": 1, \"hasTeam\": false }")));
		menu.PageShow(Page.EXCHANGE);
		BattleTests.StepUntil(() => menu.currentPage == Page.EXCHANGE && !menu.fading);
		UIExchange_MainUICanvas exchange = Assert.IsType<UIExchange_MainUICanvas>(menu.currentMainUICanvas);
		// The seed lists one exchange, and its selection already holds bag 99.
		UIExchangeData archerForMonk = exchange.listView.GetCurrentListViewDatas().Single().exchangeSimpleData.GetExchangeData();
		Assert.Equal(new[] { 99 }, archerForMonk.selectedHeroBagIDs);

		UnityEngine.Object.FindObjectOfType<UIExchangeOption_ListViewObject>().normalLayout.button.onClick.Invoke(); // the row's button
		Engine.Step(30);
		UIExchange_PopUp popup = UnityEngine.Object.FindObjectOfType<UIExchange_PopUp>();
		popup.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button02.onClick.Invoke();
		// The reward hero, card 1401, arriving marks the answer as handled.
		BattleTests.StepUntil(() => Heroes(1401) == 1);

		Assert.Equal(0, ServerConnection.GetInstance().GetHeroesList().Count(h => h.bagID == 99));
		// 5000 − 300 = 4700 coins.
		Assert.Equal(4700, Profile.coin);
		Assert.Equal(new[] { 99 }, LastRequest("shop", "exchange")["heroes"].AsArray().Select(n => (int)n));
		// The exchange's stock counts down and is left at 1.
		Assert.Equal(1, ServerConnection.GetInstance().GetAllExchanges().Single(x => x.exchangeID == 1480).stock);

		// no other free Flame Archer: the row's trade popup offers no trade button
		Assert.False(exchange.listView.GetCurrentListViewDatas().Single().exchangeSimpleData.GetExchangeData().isReachRequirement);
	}

	/// <summary>
	/// A shop item is paid in its currency: the page refuses coins short itself; candies (which the page does not count)
	/// are refused by the server (3101), and nothing is taken; enough candies buy the item.
	/// </summary>
	[Theory]
	[InlineData(ShopData.ShopType.SPECIAL, 1430, "money", 100, 0)]
	[InlineData(ShopData.ShopType.CANDY, 1411, "candy", 10, GameServer.NotEnoughCurrency)]
	[InlineData(ShopData.ShopType.CANDY, 1411, "candy", 30, -1)]
	public void ShopItemIsPaidInItsCurrency(ShopData.ShopType shopType, int shopItemID, string userColumn, int held, int error)
	{
		MainUIController menu = StartMenu(tables => tables["user"]["data"][0][userColumn] = held);
		Page page = shopType == ShopData.ShopType.CANDY ? Page.SHOPCANDY : Page.SHOPSPECIAL;
		MainUI shopPage = Open<MainUI>(menu, page, () => menu.PageShow(Page.SHOP_GENERAL, true, shopType));
		ShopItemData item = ServerConnection.GetInstance().GetShopItems(shopType).Single(x => x.shopItemID == shopItemID);
		int diamonds = Profile.diamond;

		if (shopPage is UIShopCandy candyShop) candyShop.OnClickListIcon(null, item);
		else ((UIShopSpecial)shopPage).OnClickListIcon(null, item);

		// Error 0 means the page refuses by itself and sends nothing. A code above 0 is a server
		// refusal, and −1 is a purchase that goes through.
		if (error == 0)
		{
			Assert.Equal(StringDefine.ALERT_INSUFFICIENT_COINS, menu.uIAlertPopup.mainText.text);
			Assert.Equal(0, Requests("shop", "buy"));
			return;
		}
		Confirm(menu);
		// Waits for the answer. A refusal shows in the alert, and a purchase shows in the
		// diamonds.
		BattleTests.StepUntil(() => Requests("shop", "buy") == 1 && (error > 0 ? menu.uIAlertPopup.gameObject.activeSelf : Profile.diamond != diamonds));
		if (error > 0)
		{
			Assert.Contains(error.ToString(), menu.uIAlertPopup.mainText.text);
			// The refused candies are left as they were: 10 is shown, not 10 − 25.
			Assert.Equal(held.ToString(), ((UIShopCandy)shopPage).candyLabel.text);
		}
		else
		{
			Assert.Equal(diamonds + 20, Profile.diamond);
			// The item costs 25 candies and gives 20 diamonds: 30 − 25 = 5 candies left.
			Assert.Equal((held - 25).ToString(), ((UIShopCandy)shopPage).candyLabel.text);
		}
	}
}
