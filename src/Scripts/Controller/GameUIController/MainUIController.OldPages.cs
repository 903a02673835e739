using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The older menu's pages and popups (the MainUI pages), loaded when one of them first asks for another, and
/// the members those pages call to show and hide each other. The current menu opens an old page for a page id that
/// has no canvas setting (ShowOldPage: the main page, the shop, gacha, friends, ranking, gift box, achievement and bonus code pages);
/// the other old pages are opened only by old pages.
/// </summary>
public partial class MainUIController
{
	#region Old pages
	//loads an old page or popup from its prefab the first time it is asked for; it stays hidden until shown
	T OldPage<T>(ref T page) where T : Component
	{
		if (page == null)
		{
			page = Instantiate(Common.GetResources("Prefabs/UI/MainUI/" + typeof(T).Name)).GetComponent<T>();
			page.transform.SetParent(transform);
			Canvas canvas = page.GetComponent<Canvas>();
			if (canvas != null)
			{
				canvas.worldCamera = mCamera;
			}
			page.gameObject.SetActive(false);
		}
		return page;
	}

	UIAchievement mUIAchievement = null;
	public UIAchievement uIAchievement { get { return OldPage(ref mUIAchievement); } }

	UIAchievementScrollView mUIAchievementScrollView = null;
	public UIAchievementScrollView uIAchievementScrollView { get { return OldPage(ref mUIAchievementScrollView); } }

	UIBattleResult mUIBattleResult = null;
	public UIBattleResult uIBattleResult { get { return OldPage(ref mUIBattleResult); } }

	UIEQScrollView mUIEQScrollView = null;
	public UIEQScrollView uIEQScrollView { get { return OldPage(ref mUIEQScrollView); } }

	UIEquipFav mUIEquipFav = null;
	public UIEquipFav uIEquipFav { get { return OldPage(ref mUIEquipFav); } }

	UIEquipSelectEQ mUIEquipSelectEQ = null;
	public UIEquipSelectEQ uIEquipSelectEQ { get { return OldPage(ref mUIEquipSelectEQ); } }

	UIEvolution mUIEvolution = null;
	public UIEvolution uIEvolution { get { return OldPage(ref mUIEvolution); } }

	UIFormation mUIFormation = null;
	public UIFormation uIFormation { get { return OldPage(ref mUIFormation); } }

	UIFriendFav mUIFriendFav = null;
	public UIFriendFav uIFriendFav { get { return OldPage(ref mUIFriendFav); } }

	UIFriendList mUIFriendList = null;
	public UIFriendList uIFriendList { get { return OldPage(ref mUIFriendList); } }

	UIFriendScrollView mUIFriendScrollView = null;
	public UIFriendScrollView uIFriendScrollView { get { return OldPage(ref mUIFriendScrollView); } }

	UIFriendSelect mUIFriendSelect = null;
	public UIFriendSelect uIFriendSelect { get { return OldPage(ref mUIFriendSelect); } }

	UIFuseEQ mUIFuseEQ = null;
	public UIFuseEQ uIFuseEQ { get { return OldPage(ref mUIFuseEQ); } }

	UIGacha mUIGacha = null;
	public UIGacha uIGacha { get { return OldPage(ref mUIGacha); } }

	UIGiftBox mUIGiftBox = null;
	public UIGiftBox uIGiftBox { get { return OldPage(ref mUIGiftBox); } }

	UIGiftScrollView mUIGiftScrollView = null;
	public UIGiftScrollView uIGiftScrollView { get { return OldPage(ref mUIGiftScrollView); } }

	UIHeroFav mUIHeroFav = null;
	public UIHeroFav uIHeroFav { get { return OldPage(ref mUIHeroFav); } }

	UIHeroLevelUp mUIHeroLevelUp = null;
	public UIHeroLevelUp uIHeroLevelUp { get { return OldPage(ref mUIHeroLevelUp); } }

	UIHeroLevelUpPage mUIHeroLevelUpPage = null;
	public UIHeroLevelUpPage uIHeroLevelUpPage { get { return OldPage(ref mUIHeroLevelUpPage); } }

	UIHeroProfile mUIHeroProfile = null;
	public UIHeroProfile uIHeroProfile { get { return OldPage(ref mUIHeroProfile); } }

	UIHeroScrollView mUIHeroScrollView = null;
	public UIHeroScrollView uIHeroScrollView { get { return OldPage(ref mUIHeroScrollView); } }

	UIIslandSelect mUIIslandSelect = null;
	public UIIslandSelect uIIslandSelect { get { return OldPage(ref mUIIslandSelect); } }

	UIPlayerDetail mUIPlayerDetail = null;
	public UIPlayerDetail uIPlayerDetail { get { return OldPage(ref mUIPlayerDetail); } }

	UIRanking mUIRanking = null;
	public UIRanking uIRanking { get { return OldPage(ref mUIRanking); } }

	UIRankingScrollView mUIRankingScrollView = null;
	public UIRankingScrollView uIRankingScrollView { get { return OldPage(ref mUIRankingScrollView); } }

	UISearchIsland mUISearchIsland = null;
	public UISearchIsland uISearchIsland { get { return OldPage(ref mUISearchIsland); } }

	UISellEquip mUISellEquip = null;
	public UISellEquip uISellEquip { get { return OldPage(ref mUISellEquip); } }

	UISellHero mUISellHero = null;
	public UISellHero uISellHero { get { return OldPage(ref mUISellHero); } }

	UIShopLuckyBag mUIShopLuckyBag = null;
	public UIShopLuckyBag uIShopLuckyBag { get { return OldPage(ref mUIShopLuckyBag); } }

	UIShopLuckyBagPage mUIShopLuckyBagPage = null;
	public UIShopLuckyBagPage uIShopLuckyBagPage { get { return OldPage(ref mUIShopLuckyBagPage); } }

	UIStoreScrollView mUIShopScrollView = null;
	public UIStoreScrollView uIShopScrollView { get { return OldPage(ref mUIShopScrollView); } }

	UISpecialEvent mUISpecialEvent = null;
	public UISpecialEvent uISpecialEvent { get { return OldPage(ref mUISpecialEvent); } }

	UISpecialEventStage mUISpecialEventStage = null;
	public UISpecialEventStage uISpecialEventStage { get { return OldPage(ref mUISpecialEventStage); } }

	UIStageSelect mUIStageSelect = null;
	public UIStageSelect uIStageSelect { get { return OldPage(ref mUIStageSelect); } }

	UIStorySelect mUIStorySelect = null;
	public UIStorySelect uIStorySelect { get { return OldPage(ref mUIStorySelect); } }

	UIStorySelectIsland mUIStorySelectIsland = null;
	public UIStorySelectIsland uIStorySelectIsland { get { return OldPage(ref mUIStorySelectIsland); } }

	UITeamFormation mUITeamFormation = null;
	public UITeamFormation uITeamFormation { get { return OldPage(ref mUITeamFormation); } }

	UITutorial mUITutorial = null;
	public UITutorial uITutorial { get { return OldPage(ref mUITutorial); } }

	GachaController mGachaPrefab = null;
	public GachaController gachaPrefab
	{
		get
		{
			if (mGachaPrefab == null)
			{
				mGachaPrefab = Instantiate(UIResource.GetInstance().gachaPrefab).GetComponent<GachaController>();
				mGachaPrefab.transform.SetParent(transform);
				mGachaPrefab.gameObject.SetActive(false);
			}
			return mGachaPrefab;
		}
	}

	UIHeroConfirm mUIHeroConfirm = null;
	UIEquipConfirm mUIEquipConfirm = null;
	UIFuseEQConfirm mUIFuseEQConfirm = null;
	UIFuseEQSuccess mUIFuseEQSuccess = null;
	UIStarterKitPopup mUIStarterKitPopup = null;
	UIChangeName mUIChangeName = null;
	UISortingPopup mUISortingPopup = null;
	UIBattleResultLevelUp mUIBattleResultLevelUp = null;
	UISearchIslandConfirm mUISearchIslandConfirm = null;
	UISearchIslandResult mUISearchIslandResult = null;
	UIFriendSelectConfirm mUIFriendSelectConfirm = null;
	UIShopDialogue mUIShopDialogue = null;
	UIMenuScroll mUIMenuScroll = null;
	UIMainPage mUIMainPage = null;
	UIMenu mUIMenu = null;
	UIHero mUIHero = null;
	UIHeroGallery mUIHeroGallery = null;
	UISelectHero mUISelectHero = null;
	UIEquipGallery mUIEquipGallery = null;
	UISelectEQ mUISelectEQ = null;
	UILogbook mUILogbook = null;
	UILinkageSuccess mUILinkageSuccess = null;
	UIRankingLeaderboard mUIRankingLeaderboard = null;
	UIRankingPrize mUIRankingPrize = null;
	UIShop mUIShop = null;
	UIShopBuySlot mUIShopBuySlot = null;
	UIShopCandy mUIShopCandy = null;
	UIShopStore mUIShopStore = null;
	UIShopSpecial mUIShopSpecial = null;
	UISocial mUISocial = null;
	UIFriendSearch mUIFriendSearch = null;

	UIShopBuyCoin mUIShopBuyCoin = null;
	UICoupon mUICoupon = null;
	UISetting mUISetting = null;
	UILinkage mUILinkage = null;

	//a page id with no canvas setting is an old page: it is shown as the current page object
	//(the general shop is the old page of the shop type it is given, and that page is the current one; the chapter
	//selection is the islands' page of the world it is given; the IAP shop is the diamond page of the store's products)
	partial void ShowOldPage(MainUIPage toPage, object[] parameters)
	{
		if (toPage == MainUIPage.SHOP_GENERAL)
		{
			currentPage = toPage = GetShopPage(parameters.Length > 0 && parameters[0] is ShopData.ShopType ? (ShopData.ShopType)parameters[0] : ShopData.ShopType.NORMAL);
		}
		if (toPage == MainUIPage.CHAPTER_SELECTION)
		{
			selectedWorldId = ((UIWorldData)parameters[0]).worldId;
		}
		if (toPage == MainUIPage.SHOP_IAP)
		{
			uIShopBuyDiamond.setIAPData(Game.runtimeData.db.iapTable.GetDiamondList());
		}
		currentPageObject = GetOldPage(toPage);
		currentPageObject.gameObject.SetActive(true);
		currentPageObject.Show();
	}

	MainUI GetOldPage(MainUIPage page)
	{
		switch (page)
		{
			case MainUIPage.MAIN: return OldPage(ref mUIMainPage);
			case MainUIPage.MENU:
			case MainUIPage.GAME_MENU: return OldPage(ref mUIMenu);
			case MainUIPage.SETTING: return OldPage(ref mUISetting);
			case MainUIPage.LINKAGE: return OldPage(ref mUILinkage);
			case MainUIPage.HERO_BAG:
			case MainUIPage.HERO: return OldPage(ref mUIHero);
			case MainUIPage.HEROGALLERY: return OldPage(ref mUIHeroGallery);
			case MainUIPage.HEROLEVELUP: return uIHeroLevelUp;
			case MainUIPage.HEROLEVELUPPAGE: return uIHeroLevelUpPage;
			case MainUIPage.HEROLEVELUPSELECT:
			case MainUIPage.INVENTORYHERO:
			case MainUIPage.EVOLUTIONSELECT: return OldPage(ref mUISelectHero);
			case MainUIPage.SELLHERO: return uISellHero;
			case MainUIPage.EVOLUTION: return uIEvolution;
			case MainUIPage.FORMATION: return uIFormation;
			case MainUIPage.TEAMFORMATION: return uITeamFormation;
			case MainUIPage.EQUIPGALLERY: return OldPage(ref mUIEquipGallery);
			case MainUIPage.EQUIPSELECTEQ: return uIEquipSelectEQ;
			case MainUIPage.INVENTORYEQ: return OldPage(ref mUISelectEQ);
			case MainUIPage.FUSEEQUIP: return uIFuseEQ;
			case MainUIPage.SELLEQUIP: return uISellEquip;
			case MainUIPage.FRIENDSELECT: return uIFriendSelect;
			case MainUIPage.LOGBOOK: return OldPage(ref mUILogbook);
			case MainUIPage.LINKAGESUCCESS: return OldPage(ref mUILinkageSuccess);
			case MainUIPage.SELECTISLAND: return uIIslandSelect;
			case MainUIPage.SELECTSTAGE: return uIStageSelect;
			case MainUIPage.SPECIALEVENT: return uISpecialEvent;
			case MainUIPage.SPECIALEVENTSTAGE: return uISpecialEventStage;
			case MainUIPage.STORY:
			case MainUIPage.STORYBOOK_CHAPTER_SELECTION: return uIStorySelect;
			case MainUIPage.STORYSELECTISLAND:
			case MainUIPage.STORYBOOK_BOOK_SELECTION:
			case MainUIPage.STORY_SELECTION: return uIStorySelectIsland;
			case MainUIPage.RANKINGLEADERBOARD: return OldPage(ref mUIRankingLeaderboard);
			case MainUIPage.RANKINGPRIZE: return OldPage(ref mUIRankingPrize);
			case MainUIPage.SHOP:
			case MainUIPage.SHOP_MENU: return OldPage(ref mUIShop);
			case MainUIPage.SHOPBUYCOIN: return OldPage(ref mUIShopBuyCoin);
			case MainUIPage.SHOPLUCKYBAG: return uIShopLuckyBag;
			case MainUIPage.GACHA_TUTORIAL:
			case MainUIPage.GACHA: return uIGacha;
			case MainUIPage.GACHAPAGE: return gachaPrefab;
			case MainUIPage.SHOP_IAP:
			case MainUIPage.SHOPBUYDIAMOND: return uIShopBuyDiamond;
			case MainUIPage.SHOPBUYSLOT: return OldPage(ref mUIShopBuySlot);
			case MainUIPage.SHOPCANDY: return OldPage(ref mUIShopCandy);
			case MainUIPage.SHOPSTORE: return OldPage(ref mUIShopStore);
			case MainUIPage.SHOPSPECIAL: return OldPage(ref mUIShopSpecial);
			case MainUIPage.SOCIAL: return OldPage(ref mUISocial);
			case MainUIPage.FRIENDLIST: return uIFriendList;
			case MainUIPage.FRIENDSEARCH: return OldPage(ref mUIFriendSearch);
			case MainUIPage.RANKING_REWARD: return OldPage(ref mUIRankingPrize);
			case MainUIPage.RANKING_LEADERBOARD: return OldPage(ref mUIRankingLeaderboard);
			case MainUIPage.GIFTBOX: return uIGiftBox;
			case MainUIPage.ACHIEVEMENT: return uIAchievement;
			case MainUIPage.COUPON: return OldPage(ref mUICoupon);
			case MainUIPage.TEAM_OVERVIEW:
				//opened from the menu it shows the saved teams (the old hero menu set it up so); back from a hero's equipment it goes on with the teams being edited
				if (lastPage != MainUIPage.EQUIPSELECTEQ)
				{
					uITeamFormation.setup();
				}
				return uITeamFormation;
			case MainUIPage.ADVENTURE:
			case MainUIPage.STAGE_SELECTION:
			case MainUIPage.CHAPTER_SELECTION:
			case MainUIPage.STAGE_SELECTION_TUTORIAL: return uIIslandSelect;
			case MainUIPage.BATTLE_ENTRY: return uISpecialEvent;
		}
		return null;
	}

	static MainUIPage GetShopPage(ShopData.ShopType shopType)
	{
		switch (shopType)
		{
			case ShopData.ShopType.CANDY: return MainUIPage.SHOPCANDY;
			case ShopData.ShopType.SLOT: return MainUIPage.SHOPBUYSLOT;
			case ShopData.ShopType.SPECIAL: return MainUIPage.SHOPSPECIAL;
			case ShopData.ShopType.MONEY: return MainUIPage.SHOPBUYCOIN;
			default: return MainUIPage.SHOPSTORE;
		}
	}
	#endregion

	#region Old popups
	void ShowOldPopup(UI popup)
	{
		popup.gameObject.SetActive(true);
		AddPopupList(popup);
	}

	void HideOldPopup(UI popup)
	{
		popup.Hide();
		popup.gameObject.SetActive(false);
		RemovePopupList();
	}

	//isGachaNewCharacter: the gacha shows the new hero and takes the back button itself
	public void ShowHeroProfile(BagHeroes bagHero, bool isGachaNewCharacter = false, bool showPreview = false, bool directOut = false, bool isFriendList = false)
	{
		uIHeroProfile.gameObject.SetActive(true);
		uIHeroProfile.Show(bagHero, showPreview, directOut, isFriendList);
		if (!isGachaNewCharacter)
		{
			AddPopupList(uIHeroProfile);
		}
	}

	public void ShowHeroProfile(FriendData friendData, bool isGachaNewCharacter, bool showPreview, bool directOut, bool isFriendList)
	{
		ShowHeroProfile(friendData.card, isGachaNewCharacter, showPreview, directOut, isFriendList);
	}

	public void ShowEvo(BagHeroes fromHero, BagHeroes toHero, List<BagHeroes> heroList)
	{
		ShowOldPopup(uIHeroProfile);
		uIHeroProfile.ShowEvo(fromHero, toHero, heroList);
	}

	public void HideHeroProfile(bool showPlayerInfo, bool inPopupList)
	{
		uIHeroProfile.Hide();
		uIHeroProfile.gameObject.SetActive(false);
		if (inPopupList)
		{
			RemovePopupList();
		}
		if (showPlayerInfo)
		{
			ShowPlayerInfo();
		}
	}

	public void ShowPowerUpConfirm(List<BagHeroes> selectedHeroList, int needMoney, BagHeroes targetHero)
	{
		ShowOldPopup(OldPage(ref mUIHeroConfirm));
		mUIHeroConfirm.Show(MainUIPage.HEROLEVELUP, selectedHeroList, needMoney, targetHero);
	}

	public void ShowSellHeroConfirm(List<BagHeroes> selectedHeroList, int canSellMoney)
	{
		ShowOldPopup(OldPage(ref mUIHeroConfirm));
		mUIHeroConfirm.Show(MainUIPage.SELLHERO, selectedHeroList, canSellMoney);
	}

	public void HideHeroConfirm()
	{
		HideOldPopup(OldPage(ref mUIHeroConfirm));
	}

	public void ShowSellEqConfirm(List<EquipmentsServerData> selectedEquipList, int canSellMoney)
	{
		ShowOldPopup(OldPage(ref mUIEquipConfirm));
		mUIEquipConfirm.Show(MainUIPage.SELLEQUIP, selectedEquipList, canSellMoney);
	}

	public void HideEquipConfirm()
	{
		HideOldPopup(OldPage(ref mUIEquipConfirm));
	}

	public void ShowEquipFav()
	{
		ShowOldPopup(uIEquipFav);
		uIEquipFav.Show();
	}

	public void HideEquipFav()
	{
		HideOldPopup(uIEquipFav);
	}

	public void ShowHeroFav()
	{
		ShowOldPopup(uIHeroFav);
		uIHeroFav.Show();
	}

	public void HideHeroFav()
	{
		HideOldPopup(uIHeroFav);
	}

	public void ShowFriendFav()
	{
		ShowOldPopup(uIFriendFav);
		uIFriendFav.Show();
	}

	public void HideFriendFav()
	{
		HideOldPopup(uIFriendFav);
	}

	public void ShowFuseEquipConfirm(int price, EquipmentsServerData eqData1, EquipmentsServerData eqData2, EquipmentsServerData toEqData)
	{
		ShowOldPopup(OldPage(ref mUIFuseEQConfirm));
		mUIFuseEQConfirm.setup(price, eqData1, eqData2, toEqData);
		mUIFuseEQConfirm.Show();
	}

	public void HideFuseEquipConfirm()
	{
		HideOldPopup(OldPage(ref mUIFuseEQConfirm));
	}

	public void ShowFuseEquipSuccessPopup(EquipmentsServerData eqData)
	{
		ShowOldPopup(OldPage(ref mUIFuseEQSuccess));
		mUIFuseEQSuccess.Show(eqData);
	}

	public void HideFuseEquipSuccessPopup()
	{
		HideOldPopup(OldPage(ref mUIFuseEQSuccess));
	}

	public void ShowStarterKitPopup(IAPDataContent starterKitContent)
	{
		ShowOldPopup(OldPage(ref mUIStarterKitPopup));
		mUIStarterKitPopup.Show(starterKitContent);
	}

	//isBought: the page behind shows again, without the kit
	public void HideStarterKitPopup(bool isBought)
	{
		HideOldPopup(OldPage(ref mUIStarterKitPopup));
		if (isBought && currentPageObject != null)
		{
			currentPageObject.Show();
		}
	}

	public void ShowChangeNamePopup()
	{
		ShowOldPopup(OldPage(ref mUIChangeName));
		mUIChangeName.Show();
	}

	public void HideChangeNamePopup()
	{
		HideOldPopup(OldPage(ref mUIChangeName));
	}

	public void showSortingPopup(UISortingPopup.SortingType sortingType, UISortingPopup.SortingUpdateCallback sortingUpdateCallback)
	{
		ShowOldPopup(OldPage(ref mUISortingPopup));
		mUISortingPopup.setup(sortingType, sortingUpdateCallback);
		mUISortingPopup.Show();
	}

	public void hideSortingPopup()
	{
		HideOldPopup(OldPage(ref mUISortingPopup));
	}

	public void showBattleResultLevelUpPopup(MatchResultReturnServerData result)
	{
		ShowOldPopup(OldPage(ref mUIBattleResultLevelUp));
		mUIBattleResultLevelUp.Show(result);
	}

	public void hideBattleResultLevelUpPopup()
	{
		HideOldPopup(OldPage(ref mUIBattleResultLevelUp));
	}

	//the island's search button opens the explorers' popup (the current one, whose server calls answer as the game's explorer API reads them); the island then shows its explorer
	public void showIslandSearchPopup(ChapterStaticInfo info, UIIsland uIIsland, int hardRating)
	{
		MainUIConfig.GetInstance().GetExplorerPopup().SetupAndShow(() => uIIsland.setupSearch(ServerConnection.GetInstance().GetChapterStages(info.id)));
	}

	public void hideIslandSearchPopup()
	{
		HideOldPopup(uISearchIsland);
	}

	public void showIslandSearchConfirm(bool isFree, int chapterId)
	{
		ShowOldPopup(OldPage(ref mUISearchIslandConfirm));
		mUISearchIslandConfirm.Show(isFree, chapterId);
	}

	public void hideIslandSearchConfirm()
	{
		HideOldPopup(OldPage(ref mUISearchIslandConfirm));
	}

	public void showIslandSearchResult(int chapterId)
	{
		ShowOldPopup(OldPage(ref mUISearchIslandResult));
		mUISearchIslandResult.Show(chapterId);
	}

	public void hideIslandSearchResult()
	{
		HideOldPopup(OldPage(ref mUISearchIslandResult));
	}

	public void ShowFriendSelectConfirm(int stageId, FriendData friendData = null, Team team = null)
	{
		ShowOldPopup(OldPage(ref mUIFriendSelectConfirm));
		mUIFriendSelectConfirm.Show(stageId, friendData, team);
	}

	public void HideFriendSelectConfirm()
	{
		HideOldPopup(OldPage(ref mUIFriendSelectConfirm));
	}
	#endregion

	#region Shop NPC and menu scroll
	public void showShopNpc(List<string> npcTextList, int npcId, Vector3 pos)
	{
		OldPage(ref mUIShopDialogue).gameObject.SetActive(true);
		mUIShopDialogue.setup(npcTextList, npcId, pos);
		mUIShopDialogue.Show();
	}

	public void hideShopNpc()
	{
		OldPage(ref mUIShopDialogue).Hide();
		mUIShopDialogue.gameObject.SetActive(false);
	}

	//the shown shop NPC says this (a page opened without its dialogue shows no NPC)
	public void setShopNpcText(string text)
	{
		if (OldPage(ref mUIShopDialogue).gameObject.activeSelf)
		{
			mUIShopDialogue.setText(text);
		}
	}

	public void showMenuScroll(List<UIMenuScroll.MenuButtonData> menuButtonData)
	{
		OldPage(ref mUIMenuScroll).gameObject.SetActive(true);
		mUIMenuScroll.Show(menuButtonData);
	}

	public void hideMenuScroll()
	{
		OldPage(ref mUIMenuScroll).Hide();
	}

	//the menu's news: the announcement popup with the first announcement's banner (isAvailableOnly: those that have one)
	public void GetAnnouncement(bool isAvailableOnly)
	{
		List<AnnouncementData> announcements = ServerConnection.GetInstance().GetAnnouncement(isAvailableOnly);
		if (announcements.Count == 0)
		{
			return;
		}
		MainUIPopUp popup = iMono.InstantiateAtStaging<MainUIPopUp>(MainUIConfig.GetInstance().mainUIAnnouncementPopup_GO);
		UnityEngine.UI.Image banner = popup.GetComponentInChildren<UnityEngine.UI.Image>();
		if (banner != null)
		{
			banner.sprite = DLC.Loader.GetSprite(announcements[0].banner, 100);
		}
		popup.Register();
	}
	#endregion
}
