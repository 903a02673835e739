// What the menu's page prefabs hold and wire in their inspector that the code does not set (prefabs are not written;
// the player builds them once a scene is loaded, as Unity would find them in the build): the elements of their
// arrays; for the older pages' lists (heroes, equipment, the store's and the diamond page's rows) the hierarchy under each list's content and
// the tk2d buttons of its icons, which tell the list of each touch; a friend list slot's touch button, the slot's child, which sends
// its touches to its scroll view (OnTouchSlot; the prefab names it friendButton); the old menu scroll's buttons in
// the content its Hide hides; a list's scroll view (the vertical scroll core) a page tall; a ranking row's rank label
// on its rank badge; the ranking home canvas's four sections; the buy-diamond popup's row, a uGUI button
// (POPUP_onClickButton) with no tk2d button, which only the shop page's rows have; the bag-slot page's two tk2d buttons
// (a hero slot, an equipment slot); a gift row's tk2d button, the row's child, which sends its touches to the gift list
// (OnTouchSlot); a friend list card's send, decline, accept and cancel buttons hidden until its setLayout shows them;
// the uGUI buttons that the pages wire to their own methods (PageButtons).
// The older main page (UIMainPage): its parts in the content its Hide hides (the camp, the box button, the search
// group with its labels) and its buttons, each calling its page's method as the prefab's inspector wires a button
// (MainPageButtons).
using UnityEngine;
using UnityEngine.UI;

public static class MenuPrefabs
{
	static GameObject builtFor;

	/// <summary>Builds the prefabs, unless the loaded assets already hold them.</summary>
	public static void Build()
	{
		GameObject heroList = Resources.Load<GameObject>("Prefabs/UI/MainUI/UIHeroScrollView");
		if (builtFor == heroList) return;
		builtFor = heroList;
		BuildMainPage(Common.GetResources("Prefabs/UI/MainUI/UIMainPage").GetComponent<UIMainPage>());
		BuildScroll(heroList.GetComponent<UIHeroScrollView>(), heroList.GetComponent<UIHeroScrollView>().icon.GetComponent<HeroSlot>().button);
		UIEQScrollView equipList = Resources.Load<GameObject>("Prefabs/UI/MainUI/UIEQScrollView").GetComponent<UIEQScrollView>();
		BuildScroll(equipList, equipList.icon.GetComponent<EQSlot>().button);
		UIStoreScrollView storeList = Common.GetResources("Prefabs/UI/MainUI/UIStoreScrollView").GetComponent<UIStoreScrollView>();
		BuildScroll(storeList, storeList.icon.GetComponent<ShopSlot>().button, "OnTouchSlot");
		UIBuyDiamondScrollView diamondList = Common.GetResources("Prefabs/UI/MainUI/Shop Buy Diamond Canvas").GetComponent<UIShopBuyDiamond>().uIShopScrollView;
		BuildScroll(diamondList, diamondList.icon.GetComponent<BuyDiamondSlot>().button, "OnTouchSlot");

		UIFriendScrollView friends = Common.GetResources("Prefabs/UI/MainUI/UIFriendScrollView").GetComponent<UIFriendScrollView>();
		FriendSlot slot = friends.icon.GetComponent<FriendSlot>();
		tk2dButton touch = slot.button;
		touch.transform.SetParent(slot.transform, false); // the slot's own child: a tap finds the slot as its parent
		touch.targetObject = friends.gameObject;
		touch.messageName = "OnTouchSlot";
		touch.name = "friendButton";
		foreach (Button action in new[] { slot.sendButton, slot.declineButton, slot.acceptButton, slot.cancelButton }) action.gameObject.SetActive(false); // until setLayout shows them
		foreach (FriendSlot card in new[] { slot, Common.GetResources("Prefabs/UI/MainUI/UIFriendSearch").GetComponent<UIFriendSearch>().friendSlot }) card.gameObject.AddComponent<PageButtons>();

		UIMenuScroll menu = Common.GetResources("Prefabs/UI/MainUI/UIMenuScroll").GetComponent<UIMenuScroll>();
		menu.scrollContent.SetParent(menu.content.transform, false);
		menu.menuButtonList[0].transform.SetParent(menu.scrollContent, false);

		RankingSlot row = Common.GetResources("Prefabs/UI/MainUI/UIRankingScrollView").GetComponent<UIRankingScrollView>().icon.GetComponent<RankingSlot>();
		row.rankLabel.transform.SetParent(row.rankBg.transform, false);

		BuyDiamondSlot diamondRow = Common.GetResources("Prefabs/UI/MainUI/Shop Buy Diamond Popup Canvas").GetComponent<UIShopBuyDiamond>().uIShopScrollView.icon.GetComponent<BuyDiamondSlot>();
		Object.DestroyImmediate(diamondRow.button.gameObject);
		diamondRow.button = null;

		MainUIConfig.GetInstance().verticalScrollCore_GO.GetComponent<VerticalScrollCore>().maskRectT.sizeDelta = new Vector2(640f, 900f);

		foreach (GameObject page in new[] { Resources.Load<MainUICanvas>("MainUI/Canvases/UIEquipmentBag_MainUICanvas").gameObject, Resources.Load<MainUICanvas>("MainUI/Canvases/UIEquipmentSell_MainUICanvas").gameObject,
			((UIExchange_MainUICanvas)Resources.Load<MainUICanvas>("MainUI/Canvases/UIExchange_MainUICanvas")).listViewObjectPrefab,
			Common.GetResources("Prefabs/UI/MainUI/UIEquipFav").gameObject, Common.GetResources("Prefabs/UI/MainUI/UIGiftBox").gameObject,
			Common.GetResources("Prefabs/UI/MainUI/UIHeroProfile").gameObject, Common.GetResources("Prefabs/UI/MainUI/UISellHero").gameObject, Common.GetResources("Prefabs/UI/MainUI/UIHeroLevelUp").gameObject, Common.GetResources("Prefabs/UI/MainUI/UIEvolution").gameObject })
			page.AddComponent<PageButtons>();
		UIShopBuySlot buySlot = Common.GetResources("Prefabs/UI/MainUI/UIShopBuySlot").GetComponent<UIShopBuySlot>();
		for (int i = 0; i < buySlot.btn.Count; i++) { buySlot.btn[i].targetObject = buySlot.gameObject; buySlot.btn[i].messageName = i == 0 ? "onClickBuyCardSlot" : "onClickBuyEquipSlot"; }
		UIGiftScrollView giftList = Common.GetResources("Prefabs/UI/MainUI/UIGiftScrollView").GetComponent<UIGiftScrollView>();
		GiftBoxSlot gift = giftList.icon.GetComponent<GiftBoxSlot>();
		gift.button.transform.SetParent(gift.transform, false); // as the friend slot's: a tap finds the row as its parent
		gift.button.targetObject = giftList.gameObject;
		gift.button.messageName = "OnTouchSlot";

		var ranking = (UIRankingHome_MainUICanvas)Resources.Load<MainUICanvas>("MainUI/Canvases/UIRankingHome_MainUICanvas");
		ranking.components = new UIRankingHome_ComponentBase[]
		{
			ranking.mainContent_RT.Find("stageInfo").GetComponent<UIRankingHome_Component_StageInfo>(),
			ranking.mainContent_RT.Find("personalRank").GetComponent<UIRankingHome_Component_PersonalRank>(),
			ranking.mainContent_RT.Find("todayScore").GetComponent<UIRankingHome_Component_TodayScore>(),
			ranking.mainContent_RT.Find("cooperationRank").GetComponent<UIRankingHome_Component_CooperationRank>(),
		};
	}

	/// <summary>
	/// A list: its icons in its scrolled content, under the content it shows and hides; each icon's button, on the icon
	/// itself, tells it of a touch (a shop's row, its slot's touch).
	/// </summary>
	static void BuildScroll(UIScrollView scroll, tk2dButton iconButton, string message = "OnTouchIcon")
	{
		scroll.scrollContent.SetParent(scroll.content.transform);
		scroll.icon.SetParent(scroll.scrollContent);
		iconButton.transform.SetParent(scroll.icon);
		iconButton.targetObject = scroll.gameObject;
		iconButton.messageName = message;
	}

	/// <summary>
	/// The older main page: the camp (its camp, map, castle, fox and dog buttons), the box button holding its letter and
	/// count, the ranking and practice buttons, and the explorers' search group holding its labels, all in its content.
	/// </summary>
	static void BuildMainPage(UIMainPage page)
	{
		Transform content = page.content.transform;
		MainCamp camp = page.mainCamp;
		foreach (RectTransform part in new[] { camp.camp, camp.map, camp.castle, camp.fox, camp.dolly }) part.gameObject.AddComponent<Button>();
		MainPageButtons buttons = page.gameObject.AddComponent<MainPageButtons>();
		foreach (Transform part in new[] { camp.transform, page.boxButton.transform, page.searchGroup.transform, buttons.rankingButton.transform, buttons.practiceModeButton.transform })
			part.SetParent(content, false);
		foreach (Transform part in new[] { page.searchTimerLabel.transform, page.searchingLabel.transform, page.searchSuccessText.transform }) part.SetParent(page.searchGroup.transform, false);
		foreach (Transform part in new[] { page.boxLetter.transform, page.boxLabel.transform }) part.SetParent(page.boxButton.transform, false);
	}
}

/// <summary>The older main page's buttons, each calling the page's method, as the page's prefab wires them.</summary>
public class MainPageButtons : MonoBehaviour
{
	public Button rankingButton;
	public Button practiceModeButton;

	void Awake()
	{
		UIMainPage page = GetComponent<UIMainPage>();
		page.boxButton.onClick.AddListener(page.onClickBox);
		page.mainCamp.camp.GetComponent<Button>().onClick.AddListener(page.onClickCamp);
		page.mainCamp.map.GetComponent<Button>().onClick.AddListener(page.onClickMap);
		page.mainCamp.castle.GetComponent<Button>().onClick.AddListener(page.onClickCastle);
		page.mainCamp.fox.GetComponent<Button>().onClick.AddListener(page.onClickFox);
		page.mainCamp.dolly.GetComponent<Button>().onClick.AddListener(page.onClickDog);
		rankingButton.onClick.AddListener(page.onClickRanking);
		practiceModeButton.onClick.AddListener(page.onClickPracticeModeButton);
	}
}

/// <summary>
/// A page's uGUI buttons, each calling its page's method as the page's prefab wires them: the equipment bag's sell more
/// (the sell page) and its action panel's fuse and merge; the sell page's sell (the confirmation) and reset (clears the
/// pick); the equipment detail's level steps; the gift box's collect-all; an exchange row's button (its OnClick); a
/// friend card's send, decline, accept and cancel; the hero sale's sell, the power-up's fuse and the evolution's OK (each
/// opens its confirmation or sends the evolution); the hero profile's close. Wired at Start: a list's row gets its class when the list asks for it.
/// </summary>
public class PageButtons : MonoBehaviour
{
	void Start()
	{
		foreach (MonoBehaviour page in GetComponents<MonoBehaviour>())
			switch (page)
			{
				case UIEquipmentBag_MainUICanvas bag:
					bag.sellMoreButton.onClick.AddListener(bag.OnClicked_Sell);
					foreach (UIEquipmentBag_ActionButton action in new[] { bag.actionPanel.fuseButton, bag.actionPanel.mergeButton }) action.button.onClick.AddListener(action.OnClicked);
					break;
				case UIEquipmentSell_MainUICanvas sell:
					sell.actionButton.onClick.AddListener(sell.OnClicked_Submit);
					sell.resetButton.onClick.AddListener(sell.OnClicked_ClearAll);
					break;
				case UIEquipFav detail:
					detail.preButton.onClick.AddListener(detail.onClickPre);
					detail.nextButton.onClick.AddListener(detail.onClickNext);
					break;
				case UIGiftBox gifts:
					gifts.collectAllButton.onClick.AddListener(gifts.onClickCollectAll);
					break;
				case UIExchangeOption_ListViewObject row:
					foreach (UIExchangeOption_ListViewObject.Layout layout in new[] { row.normalLayout, row.highLightedLayout }) layout.button.onClick.AddListener(row.OnClick);
					break;
				case UIHeroProfile profile:
					profile.closeButton.onClick.AddListener(profile.onClickBack);
					break;
				case UISellHero heroSale:
					heroSale.SellButton.onClick.AddListener(heroSale.OnClickSell);
					break;
				case UIHeroLevelUp powerUp:
					powerUp.FuseButton.onClick.AddListener(powerUp.OnClickFuse);
					break;
				case UIEvolution evolution:
					evolution.okButton.onClick.AddListener(evolution.OnClickOK);
					break;
				case FriendSlot card:
					card.sendButton.onClick.AddListener(card.onClickSend);
					card.declineButton.onClick.AddListener(card.onClickDefline);
					card.acceptButton.onClick.AddListener(card.onClickAccept);
					card.cancelButton.onClick.AddListener(card.onClickCancel);
					break;
			}
	}
}
