using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero jobs: the bottom bar's hero button opens the older hero page (UIHero), whose menu leads to the bag with its
/// favourite popup, sorting and the profile, to power up, evolution and sell; the gallery canvas; the server's rules.
/// </summary>
public class HeroTests : PlayerTest
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test gets its own Serve before it logs
	/// in.
	/// </summary>
	public HeroTests()
	{
		Serve();
	}

	static MainUIController Menu { get { return Object.FindObjectOfType<MainUIController>(); } }

	/// <summary>The seeded player logs in from the cover page and opens the hero page from the bottom bar.</summary>
	static UIHero OpenHeroPage()
	{
		// Index 1 of the bottom bar is the hero button, and the page it opens reports HERO_BAG.
		LogIn().menuButtons[1].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		WaitPage(MainUIController.MainUIPage.HERO_BAG);
		return Object.FindObjectOfType<UIHero>();
	}

	static void WaitPage(MainUIController.MainUIPage page)
	{
		// The wait also covers the fade, so the next step acts on a page that has settled.
		BattleTests.StepUntil(() => Menu.currentPage == page && !Menu.fading, () => Menu.currentPage.ToString());
	}

	/// <summary>The heroes the hero list shows, in its order.</summary>
	static List<BagHeroes> Listed()
	{
		// The private field is read by its name as spelled. If it is renamed, this fails only when
		// it runs.
		return (List<BagHeroes>)typeof(UIHeroScrollView).GetField("bagHeros", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Menu.uIHeroScrollView);
	}

	/// <summary>The button of the hero list's icon of this hero of the bag.</summary>
	static tk2dButton Icon(int bagID)
	{
		// The list's order gives the index, and a slot's buttonTag holds that index. A bagID that
		// is not listed gives -1, and First then throws.
		int index = Listed().FindIndex(h => h.bagID == bagID);
		// Only slots under the scroll content count, because other HeroSlots can be live at the
		// same time.
		return Object.FindObjectsOfType<HeroSlot>().First(s => s.transform.parent == Menu.uIHeroScrollView.scrollContent && s.button.buttonTag == index).button;
	}

	/// <summary>The finger taps the hero list's icon of this hero of the bag.</summary>
	static void Tap(int bagID) { Icon(bagID).OnPointerClick(null); }

	/// <summary>
	/// The tests expect null here once a hero has been sold or used up.
	/// </summary>
	static BagHeroes Hero(int bagID) { return ServerConnection.GetInstance().GetHeroById(bagID); }

	[Fact]
	public void BagSortsByLevelAndSendsTheFavouritesOnBack()
	{
		OpenHeroPage().OnClickInventoryHero();
		WaitPage(MainUIController.MainUIPage.INVENTORYHERO);
		// The title shows the bag's count over its room of 50.
		Assert.Equal(ServerConnection.GetInstance().GetHeroesList().Count + "/50", Menu.uITitle.countText.text);

		Menu.uITitle.sortingButton.onClick.Invoke();
		UISortingPopup sorting = Object.FindObjectOfType<UISortingPopup>();
		// The level order is picked by its label text, so the label and getOrderText must agree.
		sorting.orderButtonList.First(b => b.label.text == UIResource.getOrderText(UIDefine.ListOrder.LEVEL)).onClickButton();
		sorting.onClickOK();
		Assert.Equal(Listed().Select(h => h.level).OrderByDescending(l => l), Listed().Select(h => h.level));

		Tap(1112);
		UIHeroFav fav = Object.FindObjectOfType<UIHeroFav>();
		// The popup fills its labels after it opens, so wait for the name.
		BattleTests.StepUntil(() => fav.nameLabel.text == "Ripple Sprite");
		Assert.Equal("4", fav.levelLabel.text);
		fav.onClickFav();
		Assert.Equal(StringDefine.REMOVE_FAV, fav.favLabel.text);
		fav.onClickBack();
		Menu.onClickBack();
		WaitPage(MainUIController.MainUIPage.HERO);

		GameServer.Request sent = server.Received.Last(r => r.action == "favourite");
		// The request carries every favourite: the seed's 1110 and the new 1112. It is sorted
		// before comparing, so the sent order does not matter.
		Assert.Equal(new[] { 1110, 1112 }, sent.body["list"].AsArray().Select(n => (int)n).OrderBy(n => n));
		Assert.True(Hero(1112).favourite);
	}

	[Fact]
	public void ProfileOfAHeldIconShowsTheHeroesStatsAndSkills()
	{
		OpenHeroPage().OnClickInventoryHero();
		WaitPage(MainUIController.MainUIPage.INVENTORYHERO);
		tk2dButton icon = Icon(1101);
		// A press with no release is a hold. A hold opens the profile, not the favourite popup.
		icon.OnPointerDown(null); // the finger held on the icon
		UIHeroProfile profile = null;
		BattleTests.StepUntil(() => (profile = Object.FindObjectOfType<UIHeroProfile>()) != null && profile.nameLabel.text == "Ember Pup");
		icon.OnPointerUp(null);
		Assert.Null(Object.FindObjectOfType<UIHeroFav>()); // a hold is no tap
		BagHeroes pup = Hero(1101);
		// Next exp reads 0 at level 10, the level this pup's evolution asks for.
		Assert.Equal(new[] { "No. 1101", "10", pup.hp.ToString(), pup.atk.ToString(), "0" },
			new[] { profile.noLabel.text, profile.levelLabel.text, profile.hpLabel.text, profile.atkLabel.text, profile.nextExpLabel.text });
		Assert.Equal("Ember Bite / Lv 1", profile.superSkillNameLabel.text);
		Assert.Equal("Pup Leader", profile.leaderSkillNameLabel.text);
		Assert.Equal("A pup that sleeps in the embers of the hearth.", profile.storyLabel.text);

		// its close button goes back to the bag; Tide Warden, whose seed row holds no skills, shows its card's
		profile.closeButton.onClick.Invoke();
		// Closing only deactivates the popup, so the same profile object shows Tide Warden below.
		Assert.False(profile.gameObject.activeSelf);
		icon = Icon(1801);
		icon.OnPointerDown(null);
		BattleTests.StepUntil(() => profile.gameObject.activeSelf && profile.nameLabel.text == "Tide Warden");
		icon.OnPointerUp(null);
		Assert.Equal(new[] { "Tidal Crash / Lv 1", "A water circle you move over the enemies, hurting those inside.", "Tide Command" },
			new[] { profile.superSkillNameLabel.text, profile.superSkillDesLabel.text, profile.leaderSkillNameLabel.text });
	}

	[Fact]
	public void PowerUpFeedsTheSelectedHeroesForTheLevelsTheirExperienceGives()
	{
		OpenHeroPage().OnClickLevelUp();
		WaitPage(MainUIController.MainUIPage.HEROLEVELUPSELECT);
		Tap(1111);
		WaitPage(MainUIController.MainUIPage.HEROLEVELUP);
		UIHeroLevelUp levelUp = Object.FindObjectOfType<UIHeroLevelUp>();
		// Refused taps add nothing, so only 1106 and 1107 reach the request.
		Tap(1);    // in a team: refused
		Tap(1110); // favourite: refused
		Tap(1106);
		Tap(1107);
		// Fed to 1111 at level 1, two heroes cost 1 x 100 x 2 = 200 coins.
		Assert.Equal(new[] { "9", "400", "200" }, new[] { levelUp.heroLevelLabel.text, levelUp.expLabel.text, levelUp.coinLabel.text });

		levelUp.FuseButton.onClick.Invoke();
		Object.FindObjectOfType<UIHeroConfirm>().OnClickSell();
		WaitPage(MainUIController.MainUIPage.HEROLEVELUPPAGE);

		Assert.Equal(new[] { 1106, 1107 }, server.Received.Last().body["list"].AsArray().Select(n => (int)n["bagID"]));
		Assert.Equal(new[] { 9, 400 }, new[] { Hero(1111).level, Hero(1111).exp });
		Assert.Null(Hero(1106));
		// 5000 - 200 = 4800. The profile and the coin label, with its thousands separator, must
		// both follow the answer.
		Assert.Equal(4800, GlobalData.GetInstance().playerProfile.coin);
		Assert.Equal("4,800", Menu.uIPlayerInfo.coinLabel.text);
	}

	[Fact]
	public void PowerUpWithoutTheCoinsShowsTheAlertAndSendsNothing()
	{
		OpenHeroPage().OnClickLevelUp();
		WaitPage(MainUIController.MainUIPage.HEROLEVELUPSELECT);
		Tap(1112);
		WaitPage(MainUIController.MainUIPage.HEROLEVELUP);
		Tap(1106);
		// One coin short of the 400 price.
		GlobalData.GetInstance().playerProfile.coin = 399; // the price: level 4 x 100 x one hero
		Object.FindObjectOfType<UIHeroLevelUp>().OnClickFuse();
		// The count is taken before the confirm, so any request the confirm sent would show.
		int sent = server.Received.Count;
		Object.FindObjectOfType<UIHeroConfirm>().OnClickSell();

		Assert.Equal(StringDefine.ALERT_INSUFFICIENT_COINS, Menu.uIAlertPopup.mainText.text);
		Assert.Equal(sent, server.Received.Count);
	}

	[Fact]
	public void EvolutionTurnsTheHeroIntoItsEvolvedCardForTheMaterialsAndCoins()
	{
		OpenHeroPage().OnClickEvolve();
		WaitPage(MainUIController.MainUIPage.EVOLUTIONSELECT);
		Tap(1101);
		WaitPage(MainUIController.MainUIPage.EVOLUTION);
		UIEvolution evolution = Object.FindObjectOfType<UIEvolution>();
		// The target card's labels fill after the page opens.
		BattleTests.StepUntil(() => evolution.toNameLabel.text != "");
		Assert.Equal(new[] { "Blaze Hound", "1,000", "10" }, new[] { evolution.toNameLabel.text, evolution.needCoinLabel.text, evolution.needLevelLabel.text });

		evolution.okButton.onClick.Invoke();
		UIHeroProfile profile = null;
		BattleTests.StepUntil(() => (profile = Object.FindObjectOfType<UIHeroProfile>()) != null && profile.nameLabel.text == "Blaze Hound"); // the evolution's animation

		Assert.Equal(new[] { 1103 }, server.Received.Last().body["list"].AsArray().Select(n => (int)n["bagID"]));
		// The hero keeps its bagID but takes the evolved card and drops back to level 1.
		Assert.Equal(new[] { 1102, 1 }, new[] { Hero(1101).cardID, Hero(1101).level });
		Assert.Null(Hero(1103));
		// The new card enters the history that the gallery's question marks read.
		Assert.Contains(1102, Game.runtimeData.db.cardHistoryTable.dataList);
		// 5000 - 1000 = 4000.
		Assert.Equal("4,000", Menu.uIPlayerInfo.coinLabel.text);

		// Going back before the animation ends is not what is tested here.
		Engine.Step(200); // the animation's end
		profile.onClickBack();
		WaitPage(MainUIController.MainUIPage.EVOLUTIONSELECT);
		Assert.Equal(new[] { 1102, 1111, 1112 }, Listed().Select(h => h.bagID)); // the heroes that still evolve, after the bag's sync
	}

	[Fact]
	public void SellGivesTheSelectedHeroesPricesAndRefusesTeamAndFavouriteHeroes()
	{
		OpenHeroPage().OnClickSellHero();
		WaitPage(MainUIController.MainUIPage.SELLHERO);
		UISellHero sell = Object.FindObjectOfType<UISellHero>();
		// With nothing selected, the sell button is off.
		Assert.False(sell.SellButton.interactable);
		Tap(2);    // in a team
		Tap(1110); // favourite
		Tap(1109);
		Tap(1108);
		// Two of at most 10 are picked. 1050 is the sum of the prices of 1109 and 1108.
		Assert.Equal(new[] { "2/10", "1050" }, new[] { sell.selectedLabel.text, sell.coinLabel.text });

		sell.SellButton.onClick.Invoke();
		Object.FindObjectOfType<UIHeroConfirm>().OnClickSell();
		// The selection clears only when the answer arrives.
		BattleTests.StepUntil(() => sell.selectedLabel.text == "0/10");
		Assert.False(Menu.uILoading.gameObject.activeSelf); // the loading sign goes with the answer

		Assert.Null(Hero(1109));
		Assert.Null(Hero(1108));
		// 5000 + 1050 = 6050.
		Assert.Equal(6050, GlobalData.GetInstance().playerProfile.coin);
	}

	[Fact]
	public void GalleryShowsEveryCardAndAQuestionMarkForThoseNeverOwned()
	{
		OpenHeroPage();
		Menu.PageShow(MainUIController.MainUIPage.HERO_GALLERY);
		WaitPage(MainUIController.MainUIPage.HERO_GALLERY);

		var gallery = Assert.IsType<UIHeroGallerySelect_MainUICanvas>(Menu.currentMainUICanvas);
		// ToDictionary throws on a repeated cardID, so this also checks that each card shows once.
		var shown = gallery.gridView.GetCurrentDatas().ToDictionary(d => d.heroData.cardID, d => d.slotIconData.isShowQuestionMark);
		List<int> owned = Game.runtimeData.db.cardHistoryTable.dataList;
		Assert.Equal(Game.runtimeData.db.cardTable.dataList.Select(c => c.cardID).OrderBy(id => id), shown.Keys.OrderBy(id => id));
		// A question mark appears exactly on the cards missing from the history.
		Assert.All(shown, card => Assert.Equal(!owned.Contains(card.Key), card.Value));
		// No hero of the seed is card 1102; only evolution adds it, and that happens on another
		// test's server.
		Assert.True(shown[1102]);
		Assert.All(ServerConnection.GetInstance().GetHeroesList(), hero => Assert.False(shown[hero.cardID])); // every owned hero shows
		// The count label reads owned cards over all cards.
		Assert.Equal(owned.Count + "/" + shown.Count, Object.FindObjectOfType<HeroListContainer>().countPanel.label.text);

		// an owned card tapped: its profile names the card's skills
		gallery.gridView.GetVisibleObjectList().First(o => ((UIHeroGallerySelect_GridViewData)o.GetGridViewData()).heroData.cardID == 1801)
			.GetComponentInChildren<SlotIconButton>().OnPointerClick(null);
		UIHeroProfilePopup_Attribute card = null;
		// The skill labels fill after the popup appears.
		BattleTests.StepUntil(() => (card = Object.FindObjectOfType<UIHeroProfilePopup_Attribute>()) != null && card.superSkillNameLabel.text != "");
		Assert.Equal(new[] { "Tidal Crash / Lv 1", "Tide Command" }, new[] { card.superSkillNameLabel.text, card.leaderSkillNameLabel.text });
	}

	/// <summary>Posts an action to the hero endpoint as the logged-in player.</summary>
	static JsonObject Post(GameServer to, string body)
	{
		using (var http = new HttpClient())
		{
			// Each call logs in again as seed user 1001, so every post carries a fresh token.
			JsonNode login = JsonNode.Parse(http.PostAsync(to.Address + "/auth", new StringContent("{\"action\":\"login\",\"userID\":1001,\"secret\":\"seed-secret-1001\"}", Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result);
			JsonObject request = JsonNode.Parse(body).AsObject();
			// The hero endpoint takes the token inside the JSON body.
			request["token"] = (string)login["token"];
			return JsonNode.Parse(http.PostAsync(to.Address + "/hero", new StringContent(request.ToJsonString(), Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result).AsObject();
		}
	}

	[Theory]
	[InlineData("{\"action\":\"sell\",\"list\":[{\"bagID\":1}]}", GameServer.HeroRefused)] // in a team
	[InlineData("{\"action\":\"sell\",\"list\":[{\"bagID\":1110}]}", GameServer.HeroRefused)] // favourite
	[InlineData("{\"action\":\"sell\",\"list\":[{\"bagID\":999}]}", GameServer.HeroRefused)] // not in the bag
	[InlineData("{\"action\":\"progression\",\"bagID\":1111,\"list\":[{\"bagID\":1111}]}", GameServer.HeroRefused)] // itself
	[InlineData("{\"action\":\"progression\",\"bagID\":1111,\"list\":[]}", GameServer.HeroRefused)] // nothing to feed
	[InlineData("{\"action\":\"evolution\",\"bagID\":1111,\"list\":[{\"bagID\":1103}]}", GameServer.EvolutionNotReady)] // below its max level
	[InlineData("{\"action\":\"evolution\",\"bagID\":1101,\"list\":[{\"bagID\":1104}]}", GameServer.EvolutionNotReady)] // not its material
	[InlineData("{\"action\":\"evolution\",\"bagID\":1,\"list\":[]}", GameServer.EvolutionNotReady)] // its card does not evolve
	[InlineData("{\"action\":\"favourite\",\"list\":[999]}", GameServer.HeroRefused)]
	public void ServerRefusesHeroesTheActionMayNotUse(string body, int code)
	{
		JsonObject answer = Post(server, body);
		Assert.Equal(code, (int)answer["error"]["code"]);
		// A refused action returns no sync, so the client has nothing to apply.
		Assert.Null(answer["sync"]);
	}

	[Fact]
	public void ServerFeedsSameElementHeroesHalfAgain()
	{
		// the fire pup (level 1) fed a fire crystal: 30 x 1.5 = 45 experience, level 3 (30); the price: level 1 x 100
		JsonObject fed = Post(server, "{\"action\":\"progression\",\"bagID\":1111,\"list\":[{\"bagID\":1103}]}");
		Assert.Equal(new[] { 1, 3 }, new[] { (int)fed["result"]["fromLevel"], (int)fed["result"]["toLevel"] });
		Assert.Equal(45, (int)fed["sync"]["bag"]["data"].AsArray().First(h => (int)h["bagID"] == 1111)["exp"]);
		Assert.Equal(4900, (int)fed["sync"]["user"]["data"][0]["money"]);
	}

	[Theory]
	[InlineData("{\"action\":\"progression\",\"bagID\":1111,\"list\":[{\"bagID\":1106},{\"bagID\":1107}]}")] // 200 coins
	[InlineData("{\"action\":\"evolution\",\"bagID\":1101,\"list\":[{\"bagID\":1103}]}")] // 1,000 coins
	public void ServerRefusesWhatThePlayersCoinsDoNotPay(string body)
	{
		// The seed is copied with 150 coins, below both prices (200 and 1000).
		JsonObject seed = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "gameserver-seed.json"))).AsObject();
		seed["tables"]["user"]["data"][0]["money"] = 150;
		string poorer = System.IO.Path.Combine(Application.persistentDataPath, "poorer-seed.json");
		// persistentDataPath may not exist yet under the tests.
		System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		System.IO.File.WriteAllText(poorer, seed.ToJsonString());
		// A second server on the poorer seed; the using block stops it at the end.
		using (GameServer poor = new GameServer(poorer))
		{
			poor.Start();
			JsonObject answer = Post(poor, body);
			Assert.Equal(GameServer.NotEnoughMoney, (int)answer["error"]["code"]);
			// 1110 is already a favourite, so this post changes nothing and only returns the bag's
			// sync.
			JsonArray bag = Post(poor, "{\"action\":\"favourite\",\"list\":[1110]}")["sync"]["bag"]["data"].AsArray(); // the favourites as they were
			// The bag still holds as many heroes as the seed.
			Assert.Equal(seed["tables"]["bag"]["data"].AsArray().Count, bag.Count); // no hero used up
		}
	}
}
