using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The equipment jobs from the cover page: the bag (stats, favourite, single sell), the gallery and its per-level
/// preview, fusing two pieces (the older fuse page the equipment bag's fuse button opens), the sell page; then the
/// server's rules they rest on.
/// </summary>
public class EquipmentTests : PlayerTest
{
	/// <summary>
	/// Every test starts on the seed's rows; a test that changes them calls Serve again with its
	/// change before it logs in.
	/// </summary>
	public EquipmentTests()
	{
		Serve();
	}

	static JsonArray Rows(JsonObject tables, string name) { return tables[name]["data"].AsArray(); }

	static JsonObject Row(JsonObject tables, string name, string key, int id) { return Rows(tables, name).First(r => (int)r[key] == id).AsObject(); }

	static void Open(MainUIController menu, MainUIController.MainUIPage page)
	{
		// The page must be current and its fade over before it is touched, and a few more frames
		// let it set itself up.
		BattleTests.StepUntil(() => menu.currentPage == page && !menu.fading, () => menu.currentPage.ToString());
		Engine.Step(5);
	}

	/// <summary>The finger taps the bag's icon of this piece.</summary>
	static void TapBag(UIEquipmentBag_MainUICanvas bag, int bagID)
	{
		// Only icons in view are searched, so First throws when the piece is scrolled out of the
		// grid.
		bag.gridView.GetVisibleObjectList().First(o => ((UIEquipmentBag_GridViewData)o.GetGridViewData()).equipmentData.bagID == bagID)
			.GetComponentInChildren<SlotIconButton>().OnPointerClick(null);
		Engine.Step();
	}

	/// <summary>The finger taps the older equipment list's icon at this place of its list.</summary>
	static void TapList(MainUIController menu, int index)
	{
		// buttonTag is the place in the list, not a bagID: the index must come from the same order
		// the page lists in.
		menu.uIEQScrollView.GetComponentsInChildren<EQSlot>().First(s => s.button.buttonTag == index).button.OnPointerClick(null);
		Engine.Step(5);
	}

	/// <summary>The OK of the popup's buttons, once it has popped up.</summary>
	static void Confirm(MainUIPopUp popup)
	{
		// The popup needs these frames to come up before its OK takes the press.
		Engine.Step(30);
		// button02 is the OK.
		popup.GetComponentInChildren<MainUIGeneralPopup_ButtonControl>().button02.onClick.Invoke();
	}

	/// <summary>
	/// Null once the piece has left the bag, sold or used up.
	/// </summary>
	static EquipBagSyncData Piece(int bagID) { return ServerConnection.GetInstance().GetEquipmentList().Find(x => x.equipBagID == bagID); }

	[Fact]
	public void BagShowsAPiecesStatsMarksAFavouriteAndSellsAnother()
	{
		MainUIController menu = LogIn();
		// The third menu button opens the equipment bag.
		menu.menuButtons[2].GetComponent<Button>().onClick.Invoke();
		Open(menu, MainUIController.MainUIPage.EQUIPMENT_BAG);
		UIEquipmentBag_MainUICanvas bag = (UIEquipmentBag_MainUICanvas)menu.currentMainUICanvas;
		EquipmentListContainer container = bag.equipmentListContainer_RT.GetComponentInChildren<EquipmentListContainer>();

		TapBag(bag, 1304); // Leather Shield Lv 2: bag 12 is its fuse partner
		// A Leather Shield at level 2 shows only HP and DEF.
		Assert.Equal(new[] { "80", "0", "45", "0" }, new[] { bag.actionPanel.attrHP_Label, bag.actionPanel.attrATK_Label, bag.actionPanel.attrDEF_Label, bag.actionPanel.attrRCV_Label }.Select(l => l.text));
		Assert.True(bag.actionPanel.fuseButton.button.interactable);
		Assert.False(bag.actionPanel.mergeButton.button.interactable);
		container.favouriteButton.onClick.Invoke();
		Assert.False(container.sellButton.interactable); // a favourite is not sold

		TapBag(bag, 1302); // Iron Sword Lv 1, 100 coins
		container.sellButton.onClick.Invoke(); // the favourite mark is sent first, then the sale is confirmed
		BattleTests.StepUntil(() => Object.FindObjectOfType<UIEquipmentSell_Confirmation>() != null);
		Confirm(Object.FindObjectOfType<UIEquipmentSell_Confirmation>());
		BattleTests.StepUntil(() => !bag.gridView.GetCurrentDatas().Any(d => d.equipmentData.bagID == 1302));

		// 1305 was a favourite in the seed, so the client sends every favourite, not just the new
		// one; the order is not fixed, hence the sort.
		Assert.Equal(new List<int> { 1304, 1305 }, server.Received.Last(r => r.action == "favourite").body["list"].AsArray().Select(n => (int)n).OrderBy(x => x));
		Assert.True(Piece(1304).favourite);
		Assert.Equal(new[] { 1302 }, server.Received.Last(r => r.action == "sell").body["list"].AsArray().Select(n => (int)n));
		// The seed's 5,000 coins plus the sword's 100.
		Assert.Equal(5100, GlobalData.GetInstance().playerProfile.coin);
		Assert.Equal("5,100", menu.uIPlayerInfo.coinLabel.text);
		// An empty nickname here shows the user row was read back from the sale's answer.
		Assert.Equal(string.Empty, GlobalData.GetInstance().playerProfile.nickname); // the updated user row has none: the bar's name swap reads it
		Assert.Null(Piece(1302));
	}

	[Fact]
	public void GalleryShowsEveryEquipmentAndStepsThroughItsLevels()
	{
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.EQUIPMENT_GALLERY); // as the logbook's gallery button
		Open(menu, MainUIController.MainUIPage.EQUIPMENT_GALLERY);

		List<EquipmentsServerData> all = ServerConnection.GetInstance().getAllEquipment();
		// The whole catalogue, owned or not, in ID order.
		Assert.Equal(new[] { 201, 202, 1301 }, all.Select(e => (int)e.equipmentID));
		EQSlot[] slots = menu.uIEQScrollView.GetComponentsInChildren<EQSlot>();
		// A slot's place matches the catalogue's order; only owned equipment has a live button.
		Assert.Equal(new[] { true, true, false }, all.Select((e, i) => slots.First(s => s.button.buttonTag == i).button.enabled)); // never owned: a "?"

		TapList(menu, 0);
		UIEquipFav popup = menu.uIEquipFav;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("Iron Sword", popup.nameLabel.text);
		// Level 1; the preview steps 0 to 3: 30, 40, 60, 90.
		Assert.Equal("40", popup.atkLabel.text);
		Assert.Equal("Sharp Edge", popup.passiveNameLabel.text);

		popup.preButton.onClick.Invoke();
		Assert.Equal("30", popup.atkLabel.text);
		Assert.False(popup.preButton.interactable); // level 0: nothing before
		popup.nextButton.onClick.Invoke();
		popup.nextButton.onClick.Invoke();
		popup.nextButton.onClick.Invoke();
		Assert.Equal("90", popup.atkLabel.text);
		Assert.False(popup.nextButton.interactable); // its highest level
		Assert.True(popup.preButton.interactable);

		// the gallery's back: the logbook and its four entries
		menu.HideEquipFav();
		// IsType hands back the page, so its back button can be pressed.
		Assert.IsType<UIEquipGallery>(menu.currentPageObject).onClickBack();
		Open(menu, MainUIController.MainUIPage.LOGBOOK);
		Assert.Equal(new[] { StringDefine.TITLE_ACHIEVEMENTS, StringDefine.TITLE_STORY, StringDefine.TITLE_HERO_GALLERY, StringDefine.TITLE_EQUIP_GALLERY },
			UnityEngine.Object.FindObjectsOfType<MenuButton>().Select(b => b.titleLabel.text));
	}

	[Fact]
	public void FusePageFusesTwoPiecesIntoTheNextLevelAndRefusesWhatCoinsDoNotCover()
	{
		MainUIController menu = LogIn();
		menu.menuButtons[2].GetComponent<Button>().onClick.Invoke();
		Open(menu, MainUIController.MainUIPage.EQUIPMENT_BAG);
		UIEquipmentBag_MainUICanvas bag = (UIEquipmentBag_MainUICanvas)menu.currentMainUICanvas;
		TapBag(bag, 1301);
		bag.actionPanel.fuseButton.button.onClick.Invoke();
		Open(menu, MainUIController.MainUIPage.EQUIPMENT_FUSE);
		Assert.Same(menu.uIFuseEQ, menu.currentPageObject);

		List<EquipmentsServerData> listed = ServerConnection.GetInstance().GetEquipmentList(UIDefine.ListOrder.NO, 0);
		TapList(menu, listed.FindIndex(e => e.equipBagID == 11)); // Iron Sword Lv 1: the first other one joins it
		UIFuseEQConfirm confirm = Object.FindObjectOfType<UIFuseEQConfirm>();
		// 300 coins takes an Iron Sword from level 1 to 2, ATK 40 to 60.
		Assert.Equal("300", confirm.priceLabel.text);
		Assert.Equal(new[] { "40", "60" }, new[] { confirm.fromAtkLabel.text, confirm.toAtkLabel.text });
		confirm.onClickFuse();
		BattleTests.StepUntil(() => Object.FindObjectOfType<UIFuseEQSuccess>() != null);
		Engine.Step(40);

		Assert.Equal("60", Object.FindObjectOfType<UIFuseEQSuccess>().atkLabel.text);
		Assert.False(menu.uILoading.gameObject.activeSelf);
		JsonObject upgrade = server.Received.Last(r => r.action == "upgrade").body["upgradeList"][0].AsObject();
		Assert.Equal(11, (int)upgrade["equipBagID"]);
		Assert.Equal(1301, (int)upgrade["list"][0]["equipBagID"]);
		Assert.Equal(2, Piece(11).level);
		Assert.Equal(60, Piece(11).atk);
		Assert.Null(Piece(1301));
		// 5,000 less the 300 of the fuse.
		Assert.Equal("4,700", menu.uIPlayerInfo.coinLabel.text);

		Object.FindObjectOfType<UIFuseEQSuccess>().onClickBack();
		// Counted first, so a refusal made by the client alone shows as no new request.
		int sent = server.Received.Count;
		TapList(menu, ServerConnection.GetInstance().GetEquipmentList(UIDefine.ListOrder.NO, 0).FindIndex(e => e.equipBagID == 12)); // to Lv 3: 6,000 coins
		confirm.onClickFuse();
		Engine.Step(5);
		Assert.Equal(StringDefine.ALERT_INSUFFICIENT_COINS, menu.uIAlertPopup.mainText.text);
		// Nothing was posted: 4,700 coins are short of 6,000.
		Assert.Equal(sent, server.Received.Count);
	}

	[Fact]
	public void SellPageSellsTheChosenPiecesForTheirPrices()
	{
		MainUIController menu = LogIn();
		menu.menuButtons[2].GetComponent<Button>().onClick.Invoke();
		Open(menu, MainUIController.MainUIPage.EQUIPMENT_BAG);
		((UIEquipmentBag_MainUICanvas)menu.currentMainUICanvas).sellMoreButton.onClick.Invoke();
		Open(menu, MainUIController.MainUIPage.EQUIPMENT_SELL);
		UIEquipmentSell_MainUICanvas page = (UIEquipmentSell_MainUICanvas)menu.currentMainUICanvas;

		Assert.DoesNotContain(page.gridView.GetCurrentDatas(), d => d.equipmentData.bagID == 1305); // the favourite
		Assert.False(page.actionButton.interactable); // nothing chosen yet
		foreach (int bagID in new[] { 12, 11 })
			page.gridView.GetVisibleObjectList().First(o => ((UIEquipmentSell_GridViewData)o.GetGridViewData()).equipmentData.bagID == bagID)
				.GetComponentInChildren<SlotIconButton>().OnPointerClick(null);
		// The sum of the two pieces' prices; 5,000 plus 260 gives the 5,260 below.
		Assert.Equal("260", page.cost_Label.text);
		page.resetButton.onClick.Invoke(); // the pick cleared, then chosen again
		Assert.Equal("0", page.cost_Label.text);
		foreach (int bagID in new[] { 12, 11 })
			page.gridView.GetVisibleObjectList().First(o => ((UIEquipmentSell_GridViewData)o.GetGridViewData()).equipmentData.bagID == bagID)
				.GetComponentInChildren<SlotIconButton>().OnPointerClick(null);
		page.actionButton.onClick.Invoke();
		Confirm(Object.FindObjectOfType<UIEquipmentSell_Confirmation>());
		// The cost goes back to 0 once the sold pieces leave the page.
		BattleTests.StepUntil(() => page.cost_Label.text == "0");

		Assert.Null(Piece(11));
		Assert.Null(Piece(12));
		Assert.Equal(5260, GlobalData.GetInstance().playerProfile.coin);
		Assert.Equal("5,260", menu.uIPlayerInfo.coinLabel.text);
		Assert.DoesNotContain(page.gridView.GetCurrentDatas(), d => d.equipmentData.bagID == 12 || d.equipmentData.bagID == 11);
	}

	[Fact]
	public void WornAndFavouritePiecesAreLeftOutOfTheSellAndFusePages()
	{
		// Piece 1303 is worn on the first bag row.
		Serve(t => Rows(t, "bag")[0]["equipment"] = new JsonArray(JsonNode.Parse("{\"equipBagID\":1303,\"equipmentID\":201,\"level\":1}")));
		MainUIController menu = LogIn();
		menu.PageShow(MainUIController.MainUIPage.EQUIPMENT_SELL);
		Open(menu, MainUIController.MainUIPage.EQUIPMENT_SELL);
		UIEquipmentSell_MainUICanvas page = (UIEquipmentSell_MainUICanvas)menu.currentMainUICanvas;
		// 1303 is worn and 1305 a favourite: both are left out.
		Assert.Equal(new[] { 11, 12, 1301, 1302, 1304 }, page.gridView.GetCurrentDatas().Select(d => d.equipmentData.bagID).OrderBy(x => x));

		// 1305, the favourite, is left out here too.
		Assert.Equal(new[] { 11, 12, 1301, 1302, 1303, 1304 }, menu.uIFuseEQ.getCanFuse().Select(e => (int)e.equipBagID).OrderBy(x => x)); // a worn one fuses (taken off)
		Assert.True(menu.uIFuseEQ.getCanFuse().Single(e => e.equipBagID == 1303).isEquipped);
	}

	//the server's answers, by plain posts as the client sends them
	static JsonObject Post(GameServer server, string endpoint, JsonObject body)
	{
		using (var client = new HttpClient())
		{
			var answer = client.PostAsync(server.Address + "/" + endpoint, new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json")).Result;
			return JsonNode.Parse(answer.Content.ReadAsStringAsync().Result).AsObject();
		}
	}

	static JsonObject Equip(GameServer server, string json)
	{
		// Every equip post needs a token from a fresh login.
		JsonObject login = Post(server, "auth", new JsonObject { ["action"] = "login", ["userID"] = 1001, ["secret"] = "seed-secret-1001" });
		JsonObject body = JsonNode.Parse(json).AsObject();
		body["token"] = (string)login["token"];
		return Post(server, "equip", body);
	}

	static JsonArray Upgrade(int target, params int[] used)
	{
		return new JsonArray(new JsonObject { ["equipBagID"] = target, ["list"] = new JsonArray(used.Select(u => (JsonNode)new JsonObject { ["equipBagID"] = u }).ToArray()) });
	}

	[Theory]
	[InlineData("{\"action\":\"sell\",\"list\":[1305]}", GameServer.NotAllowed)] // a favourite
	[InlineData("{\"action\":\"sell\",\"list\":[1301,1303]}", GameServer.NotAllowed)] // one is worn: none is sold
	[InlineData("{\"action\":\"sell\",\"list\":[999]}", GameServer.NoSuchEquipment)]
	[InlineData("{\"action\":\"sell\",\"list\":[]}", GameServer.NoSuchEquipment)]
	[InlineData("{\"action\":\"favourite\",\"list\":[11,999]}", GameServer.NoSuchEquipment)]
	[InlineData("{\"action\":\"upgrade\",\"upgradeList\":[{\"equipBagID\":12,\"list\":[{\"equipBagID\":1304}]}]}", GameServer.NotEnoughCoins)] // Lv 3 costs 6,000
	[InlineData("{\"action\":\"upgrade\",\"upgradeList\":[{\"equipBagID\":11,\"list\":[{\"equipBagID\":1309}]}]}", GameServer.NotAllowed)] // another equipment
	[InlineData("{\"action\":\"upgrade\",\"upgradeList\":[{\"equipBagID\":11,\"list\":[{\"equipBagID\":12}]}]}", GameServer.NotAllowed)] // another level
	[InlineData("{\"action\":\"upgrade\",\"upgradeList\":[{\"equipBagID\":1304,\"list\":[{\"equipBagID\":1308}]}]}", GameServer.NotAllowed)] // a favourite used up
	[InlineData("{\"action\":\"upgrade\",\"upgradeList\":[{\"equipBagID\":1306,\"list\":[{\"equipBagID\":1307}]}]}", GameServer.NotAllowed)] // at its highest level
	[InlineData("{\"action\":\"upgrade\",\"upgradeList\":[{\"equipBagID\":11,\"list\":[{\"equipBagID\":11}]}]}", GameServer.NoSuchEquipment)] // itself
	[InlineData("{\"action\":\"upgrade\",\"upgradeList\":[{\"equipBagID\":11,\"list\":[{\"equipBagID\":1301}]},{\"equipBagID\":1302,\"list\":[{\"equipBagID\":1301}]}]}", GameServer.NoSuchEquipment)] // used up before
	public void ServerRefusesAndChangesNothing(string request, int code)
	{
		Serve(t =>
		{
			Rows(t, "bag")[0]["equipment"] = new JsonArray(JsonNode.Parse("{\"equipBagID\":1303}"));
			// Each entry is bagID, equipmentID, level: 1306 and 1307 at level 3 of 3, 1308 a
			// favourite.
			foreach (string piece in new[] { "1306,201,3", "1307,201,3", "1308,202,2", "1309,202,1" }) // Iron Swords at their highest level, Leather Shields
			{
				int[] v = piece.Split(',').Select(int.Parse).ToArray();
				Rows(t, "equipBag").Add(new JsonObject { ["equipBagID"] = v[0], ["equipmentID"] = v[1], ["level"] = v[2], ["maxLevel"] = 3, ["favourite"] = v[0] == 1308 });
			}
		});
		// Marking the favourites they already have changes nothing and brings back the whole bag,
		// so it serves as a read.
		string before = Equip(server, "{\"action\":\"favourite\",\"list\":[1305,1308]}")["sync"]["equipBag"].ToJsonString();

		JsonObject answer = Equip(server, request);

		Assert.Equal(code, (int)answer["error"]["code"]);
		JsonObject after = Equip(server, "{\"action\":\"favourite\",\"list\":[1305,1308]}");
		// The bag is the same to the byte: a refused request does none of its parts, not even
		// those that would pass alone.
		Assert.Equal(before, after["sync"]["equipBag"].ToJsonString());
	}

	[Fact]
	public void ServerUpgradesInTurnForTheSumOfTheCostsAndTakesAWornPieceOff()
	{
		Serve(t => Rows(t, "bag")[0]["equipment"] = new JsonArray(JsonNode.Parse("{\"equipBagID\":1303}")));
		// Done in turn: the third fuses 1302, just raised to level 2, into 11, now at level 2 too.
		JsonObject answer = Equip(server, "{\"action\":\"upgrade\",\"upgradeList\":[{\"equipBagID\":11,\"list\":[{\"equipBagID\":1301}]},"
			+ "{\"equipBagID\":1302,\"list\":[{\"equipBagID\":1303}]},{\"equipBagID\":11,\"list\":[{\"equipBagID\":1302}]}]}");

		Assert.Null(answer["error"]);
		// Piece 11 goes from level 1 before the request to level 3 after all of it.
		Assert.Equal(1, (int)answer["result"]["fromLevel"]);
		Assert.Equal(3, (int)answer["result"]["toLevel"]);
		JsonArray bag = answer["sync"]["equipBag"]["data"].AsArray();
		Assert.Equal(new[] { 11, 12, 1304, 1305 }, bag.Select(r => (int)r["equipBagID"]).OrderBy(x => x));
		JsonObject sword = bag.First(r => (int)r["equipBagID"] == 11).AsObject();
		Assert.Equal(new[] { 3, 90, 400 }, new[] { (int)sword["level"], (int)sword["atk"], (int)sword["sellPrice"] });
		// Two fuses to level 2 at 300 each and one to level 3 at 600.
		Assert.Equal(5000 - 300 - 300 - 600, (int)answer["sync"]["user"]["data"][0]["money"]);
		// The worn 1303 was used up, so the bag row wears nothing.
		Assert.Empty(answer["sync"]["bag"]["data"][0]["equipment"].AsArray());
	}
}
