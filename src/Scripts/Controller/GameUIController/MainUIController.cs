/*
 * Runs the main menu scene. On start it picks the first page: the battle result, a prompt to
 * recover saved stage data, the page of the last played stage, a pending story chapter, or home.
 * Page changes go through PageShow, which refuses requests while a fade runs. SwitchFlow then sets
 * fading and calls FadeOutFlow, and only FadeOutFlow's completion starts the LoadNewPage
 * coroutine, which builds a configured canvas or falls back to ShowOldPage and FadeInFlow. The
 * fields currentPage, lastPage, currentMainUICanvas, isCurrentPageNewFlow and fading are shared by
 * these steps. Battle launch runs GoBattleScene, then LoadInGameData, then FinishedLoadStage on
 * START_GAME, then GoToStory or GoToStage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

using CodeStage.AntiCheat.ObscuredTypes;

public partial class MainUIController : UIController
{
	/// <summary>
	/// GoBattleScene copies these four selections into GlobalData: the first island into
	/// currentChapter, the second into currentHardChapter, plus world and stage. They must be set
	/// before it is called, and -1 is their starting value.
	/// </summary>
	public int selectedIslandId1 = -1; //first-selected island ID
	public int selectedIslandId2 = -1; //second-selected island ID
	public int selectedStageId = -1; //selected stage ID
	public int selectedWorldId = -1; //selected world ID
	/// <summary>
	/// Start passes this ID to DB.haveChapter to set showExpStageIcon, but only for players at
	/// level 10 or below.
	/// </summary>
	public int expStageId = 200018; //This is used for toggling the exp stage's appearance in the world select page

	/// <summary>
	/// These values are passed to canvasSetting.GetSetting and compared throughout the class, so
	/// existing numbers should be left as they are. The numbering is explicit and has gaps.
	/// </summary>
	public enum MainUIPage
	{
		NONE = 0,
		MAIN = 1,
		/// <summary>
		/// Takes the value 2, following MAIN.
		/// </summary>
		LANDING,
		HEROPROFILE = 5,
		HERO_BAG = 21,
		HERO_SELL = 13,
		HERO_UPGRADE = 10,
		HERO_SKILLUP = 102,
		HERO_EVOLUTION = 16,
		HERO_BREAK = 103,
		HERO_GALLERY = 52,

		EQUIPMENT_BAG = 22,
		EQUIPMENT_SELL = 14,
		EQUIPMENT_FUSE = 64,
		EQUIPMENT_MERGE = 112,
		EQUIPMENT_GALLERY = 30,

		TEAM_OVERVIEW = 7,
		TEAM_HERO_SELECT = 8,
		TEAM_EQUIPMENT_SELECT = 20,
		HEROBAG_SELECT_SPECIFY = 63,

		GACHA = 23,
		GACHAPAGE = 24,

		SOCIAL = 25,
		FRIENDLIST = 26,
		FRIENDREQUEST = 27,
		FRIENDREFERRAL = 28,
		FRIENDSEARCH = 29,

		SHOP_MENU = 32,
		GAME_MENU = 33,
		GIFTBOX = 34,
		MAILBOX = 35,
		SHOPBUYCOIN = 38,
		SHOPLUCKYBAG = 41,
		BATTLERESULT = 43,
		TERMS = 46,
		SETTING = 47,
		LINKAGE = 48,
		ACHIEVEMENT = 51,

		COUPON = 54,

		RANKING = 55,
		RANKING_REWARD = 56,
		RANKING_LEADERBOARD = 57,
		RANKING_COOP_LEADERBOARD = 59,

		TUTORIAL = 58,

		PLAYERDETAIL = 60,
		EXCHANGE = 62,

		PARTNER_SELECTION = 68,
		STORYBOOK_BOOK_SELECTION = 69,
		STORYBOOK_CHAPTER_SELECTION = 70,

		SHOP_GENERAL = 71,
		MISSION = 75,
		FACEBOOK_REFERRAL = 200,

		STORY_SELECTION = 74,
		CHAPTER_SELECTION = 65,
		SIDE_STORY_SELECTION = 66,

		STAGE_SELECTION = 67,

		HUNTING_CHAPTER_SELECTION = 400,
		HUNTING_HOME = 401,
		HUNTING_LOBBY = 402,
		HUNTING_REQUEST = 410,
		HUNTING_INVITE = 411,

		ADVENTURE = 501,
		BATTLE_ENTRY = 502,
		CAMP = 503,

		PURCHASE_RECORD = 404,

		GACHA_DRAW = 499,
		GACHA_RESULT = 500,

		HOME_TUTORIAL = 1001,
		GACHA_TUTORIAL = 1002,
		STAGE_SELECTION_TUTORIAL = 1003,
		DOWNLOAD_MANAGER_TUTORIAL = 1004,

		SHOP_IAP = 72,
		SHOP_IAP_PACKAGE = 73,

		/* Note: the following are "developer-only" pages */
		DEVELOPER_MENU = 50001,
		DEVELOPER_HERO_PREVIEW = 50002,
		DEVELOPER_HERO_LIST = 50003,
		DEVELOPER_WORLD_LIST = 50004,
		DEVELOPER_CHAPTER_LIST = 50005,
		DEVELOPER_CHAPTER_PREVIEW = 50006,
		DEVELOPER_DLC_LIST = 50007,

		/* Note: the pages of the older menu (its MainUI pages), which no menu here opens */
		MENU = 60001,
		/// <summary>
		/// Takes 60002, and each following member counts up by one from MENU.
		/// </summary>
		HERO,
		HEROGALLERY,
		HEROLEVELUP,
		HEROLEVELUPPAGE,
		HEROLEVELUPSELECT,
		INVENTORYHERO,
		SELLHERO,
		EVOLUTION,
		EVOLUTIONSELECT,
		FORMATION,
		TEAMFORMATION,
		EQUIPSELECTEQ,
		INVENTORYEQ,
		SELLEQUIP,
		FRIENDSELECT,
		FRIENDSELECTCONFIRM,
		LOGBOOK,
		LINKAGESUCCESS,
		SELECTISLAND,
		SELECTSTAGE,
		SPECIALEVENT,
		SPECIALEVENTSTAGE,
		STORY,
		STORYSELECTISLAND,
		RANKINGLEADERBOARD,
		RANKINGPRIZE,
		SHOP,
		SHOPBUYDIAMOND,
		SHOPBUYSLOT,
		SHOPCANDY,
		SHOPSTORE,
		SHOPSPECIAL,

		/* Note: a page parameter left out */
		DEFAULT = NONE,

		/* Note: the older menu's pages that the current menu's equipment pages open (they have no canvas) */
		EQUIPGALLERY = EQUIPMENT_GALLERY,
		FUSEEQUIP = EQUIPMENT_FUSE,
	}
	/// <summary>
	/// NO is -1, so HERO is 0 and the later members follow as 1 through 6.
	/// </summary>
	public enum BgId
	{
		NO = -1,
		HERO,
		GACHA,
		SHOP,
		MAIN,
		ISLAND,
		NORMAL,
		NIGHT_WORLD,
	}

	/// <summary>
	/// FadeOutFlow hands it the target page's setting before each switch. Both page flows then
	/// drive it through start, step and end calls for the fade-out and the fade-in.
	/// </summary>
	public MainUIBackgroundController backgroundController = null;

	/// <summary>
	/// New canvases are instantiated under the staging layer and moved to mainContentLayer_RT only
	/// when their show tween starts. A page still in setup is therefore kept apart from the content
	/// layer.
	/// </summary>
	public RectTransform mainContentStagingLayer_RT;
	public RectTransform mainContentLayer_RT;
	public RectTransform popUpLayer_RT;

	//A temporary indicator for the flow for the preexisting pages
	public bool isCurrentPageNewFlow = false;
	/// <summary>
	/// Set in LoadNewPage when a configured canvas accepts setup, and destroyed and nulled at the
	/// end of the new-flow fade-out. FadeOutFlow reads it whenever isCurrentPageNewFlow is true.
	/// </summary>
	public MainUICanvas currentMainUICanvas = null;

	/// <summary>
	/// lastPage takes currentPage's value only when a fade-out completes, so LastPageShow goes back
	/// one page. A lastPage of NONE also makes the next canvas show instantly.
	/// </summary>
	public MainUIPage currentPage = MainUIPage.NONE;
	public MainUIPage lastPage = MainUIPage.NONE;
	/// <summary>
	/// Set at the start of LoadNewPage, before currentPage changes. UpdateMenuButton reads it to
	/// drop the tutorial highlight once a gacha page is being opened.
	/// </summary>
	private MainUIPage goingPage = MainUIPage.NONE;

	/// <summary>
	/// Page object of the older page flow. It is set to null when a canvas page opens, and
	/// LoadNewPage calls PlayBackgroundMusic on it right after SwitchPage, so SwitchPage must leave
	/// it set.
	/// </summary>
	public MainUI currentPageObject = null;

	/// <summary>
	/// Awake gives it the same orthographic size as mCamera after mCamera's size is resized.
	/// </summary>
	public Camera topCamera = null;

	/// <summary>
	/// Turned on in Awake to cover the scene. It is turned off when the battle result opens, when
	/// gogogo finds no saved stage data, on a successful non-restore submit, or after a canvas
	/// page's show tween.
	/// </summary>
	public GameObject blackSprite;

	/// <summary>
	/// Copied into GlobalData.currentIsHard by GoBattleScene.
	/// </summary>
	public bool isHardMode = false;
	public int selectedHeroBagId;

	public int selectedEqId;

	/// <summary>
	/// UpdateMenuButton configures indexes 0 to 5 as world, hero, equipment, gacha, shop and
	/// social, each with the menuSprites entry at the same index. Start hooks red dots on indexes
	/// 0, 1, 2 and 5, so both arrays need at least six entries.
	/// </summary>
	public MainUIMenuButton[] menuButtons = null;
	public Sprite[] menuSprites = null;

	//red dot on the top right button
	public UIRedDot settingRedDot = null;

	public ChapterStaticInfo currentChapterInfo = null;

	UIShopBuyDiamond mUIShopBuyDiamond = null;
	/// <summary>
	/// Creates the popup from the UIResource prefab on first access, parents it to this controller,
	/// points its Canvas at mCamera and leaves it inactive. Later reads return the same instance,
	/// and after it is destroyed Unity's null check makes the next read create a new one.
	/// </summary>
	public UIShopBuyDiamond uIShopBuyDiamond
	{
		get
		{
			if (mUIShopBuyDiamond == null)
			{
				mUIShopBuyDiamond = Instantiate(UIResource.GetInstance().uIShopBuyDiamond).GetComponent<UIShopBuyDiamond>();
				mUIShopBuyDiamond.transform.SetParent(transform);
				mUIShopBuyDiamond.GetComponent<Canvas>().worldCamera = mCamera;
				mUIShopBuyDiamond.gameObject.SetActive(false);
			}
			return mUIShopBuyDiamond;
		}
	}
	UIBuyDiamondScrollView mUIBuyDiamondScrollView = null;
	/// <summary>
	/// Built lazily in the same way as uIShopBuyDiamond, and also left inactive.
	/// </summary>
	public UIBuyDiamondScrollView uIBuyDiamondScrollView
	{
		get
		{
			if (mUIBuyDiamondScrollView == null)
			{
				mUIBuyDiamondScrollView = Instantiate(UIResource.GetInstance().uIBuyDiamondScrollView).GetComponent<UIBuyDiamondScrollView>();
				mUIBuyDiamondScrollView.transform.SetParent(transform);
				mUIBuyDiamondScrollView.GetComponent<Canvas>().worldCamera = mCamera;
				mUIBuyDiamondScrollView.gameObject.SetActive(false);
			}
			return mUIBuyDiamondScrollView;
		}
	}
	UITitle mUITitle = null;
	/// <summary>
	/// Unlike the two popups above, the title is created active. SwitchFlow's hideTitle call reads
	/// this property, so the title may be created there and hidden at once.
	/// </summary>
	public UITitle uITitle
	{
		get
		{
			if (mUITitle == null)
			{
				mUITitle = Instantiate(UIResource.GetInstance().uITitle).GetComponent<UITitle>();
				mUITitle.transform.SetParent(transform);
				mUITitle.GetComponent<Canvas>().worldCamera = mCamera;
				mUITitle.gameObject.SetActive(true);
			}
			return mUITitle;
		}
	}

	/// <summary>
	/// Sets currentScene before base.Awake and registers this controller as UIController.mInstance
	/// after it. It then resizes mCamera through BattleFieldCamera.Resize and copies the result to
	/// topCamera, so both cameras use the same orthographic size.
	/// </summary>
	protected override void Awake()
	{
		currentScene = SceneID.MAIN;

		blackSprite.gameObject.SetActive(true);

		base.Awake();

		UIController.mInstance = this;

		mCamera.orthographicSize = BattleFieldCamera.Resize(mCamera.orthographicSize);
		topCamera.orthographicSize = mCamera.orthographicSize;

		Translate.Clear();
	}
	// Use this for initialization
	void Start()
	{
		// The server connection's text setup and an asset unload run before any page is chosen.
		ServerConnection.GetInstance().SetupText(true);
		Resources.UnloadUnusedAssets();

		//Enable the Expert stage icon for low-level players who already have the exp stage's chapter
		if(GlobalData.GetInstance().playerProfile.currentLevel <= 10)
		{
			showExpStageIcon = DB.GetInstance().haveChapter(expStageId);
		}
		// Passing true also resets the setting red dot to zero, in both the tutorial and normal
		// branches.
		UpdateMenuButton(true);


		// finishedMatch is cast to bool. If it is set and result data exists from either a normal
		// or a hunting match, the battle result page opens and Start returns early, skipping
		// gogogo and the timeScale line. If the flag is set without data, it is cleared and the
		// normal path runs.
		if ((bool)GlobalData.GetInstance().finishedMatch)
		{

			if (GlobalData.GetInstance().matchResultServerData != null || GlobalData.GetInstance().hunterMatchResultData != null)
			{
				HidePlayerInfo(false, false);
				blackSprite.SetActive(false);
				PageShow(MainUIPage.BATTLERESULT);

				// Each red dot object listens for its own sync event and calls UpdateDisplayData
				// by name. The same registrations are repeated below for the normal path, because
				// this branch returns before reaching them.
				EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_MAIL, menuButtons[0].redDot.gameObject, "UpdateDisplayData");
				EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_ACHIEVEMENT, settingRedDot.gameObject, "UpdateDisplayData");
				EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_SOCIAL, menuButtons[5].redDot.gameObject, "UpdateDisplayData");
				EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_BAG, menuButtons[1].redDot.gameObject, "UpdateDisplayData");
				EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_EQUIP_BAG, menuButtons[2].redDot.gameObject, "UpdateDisplayData");
				UpdateDisplayData(null);

				// The controller itself also listens for SYNC_RED_DOT_DISPLAY, which restarts the
				// server red dot setup through UpdateDisplayData.
				EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_DISPLAY, gameObject, "UpdateDisplayData");
				return;
			}
			else
			{
				GlobalData.GetInstance().finishedMatch = false;
				gogogo();
			}
		}
		else
		{
			gogogo();
		}

		EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_MAIL, menuButtons[0].redDot.gameObject, "UpdateDisplayData");
		EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_ACHIEVEMENT, settingRedDot.gameObject, "UpdateDisplayData");
		EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_SOCIAL, menuButtons[5].redDot.gameObject, "UpdateDisplayData");
		EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_BAG, menuButtons[1].redDot.gameObject, "UpdateDisplayData");
		EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_EQUIP_BAG, menuButtons[2].redDot.gameObject, "UpdateDisplayData");
		UpdateDisplayData(null);

		EventManager.GetInstance().addEventListener(SyncEvent.SYNC_RED_DOT_DISPLAY, gameObject, "UpdateDisplayData");

		// Sets normal game speed; the battle result branch returns before this line.
		Time.timeScale = 1f;
	}

	public UIPlayerInfo uIPlayerInfo = null;

	public bool fading = false;

	private MainUIPage toPage = MainUIPage.NONE;

	public MainUIPage clickedMenuButton = MainUIPage.NONE;

	public bool showExpStageIcon = false;
	public bool showBanner = false;

	public GameObject tutorialHighlightGO = null;

	/// <summary>
	/// Re-registers all six menu buttons on each call, each with its label key, sprite and a
	/// delegate that calls OnClickMenuButton with its index. In the tutorial, the final Setup flag
	/// is true only for the gacha button and only in TutorialState.DRAW_CARD. Outside the tutorial,
	/// every button gets true.
	/// </summary>
	public void UpdateMenuButton(bool shouldUpdateNubmer = false)
	{
		if (Game.tutorial.isTutorial)
		{
			// In the tutorial the setting red dot is reset to zero on every call, not only when
			// shouldUpdateNubmer is set.
			settingRedDot.UpdateNumber(0);

			menuButtons[0].Setup("MAINUI_BUTTON_WORLD",
			                     menuSprites[0],
			                     delegate() {  OnClickMenuButton(0);  },
			                     shouldUpdateNubmer, false);
			menuButtons[1].Setup("MAINUI_BUTTON_HERO",
			                     menuSprites[1],
			                     delegate() {  OnClickMenuButton(1);  },
			                     shouldUpdateNubmer, false);
			menuButtons[2].Setup("MAINUI_BUTTON_EQUIPMENT",
			                     menuSprites[2],
			                     delegate() {  OnClickMenuButton(2);  },
			                     shouldUpdateNubmer, false);
			menuButtons[3].Setup("MAINUI_BUTTON_GACHA",
			                     menuSprites[3],
			                     delegate() {  OnClickMenuButton(3);  },
			                     shouldUpdateNubmer, Game.tutorial.state == TutorialState.DRAW_CARD);
			menuButtons[4].Setup("MAINUI_BUTTON_SHOP",
			                     menuSprites[4],
			                     delegate() {  OnClickMenuButton(4);  },
			                     shouldUpdateNubmer, false);
			menuButtons[5].Setup("MAINUI_BUTTON_SOCIAL",
			                     menuSprites[5],
			                     delegate() {  OnClickMenuButton(5);  },
			                     shouldUpdateNubmer, false);

			// The highlight shows only in DRAW_CARD and only until a switch to GACHA or
			// GACHA_TUTORIAL starts. LoadNewPage sets goingPage and then calls this method, which
			// turns the highlight off.
			tutorialHighlightGO.SetActive(Game.tutorial.state == TutorialState.DRAW_CARD && !(goingPage == MainUIPage.GACHA || goingPage == MainUIPage.GACHA_TUTORIAL));
		}
		else
		{
			if(shouldUpdateNubmer)
			{
				settingRedDot.UpdateNumber(0);
			}

			menuButtons[0].Setup("MAINUI_BUTTON_WORLD",
			                     menuSprites[0],
			                     delegate() {  OnClickMenuButton(0);  },
			                     shouldUpdateNubmer, true);
			menuButtons[1].Setup("MAINUI_BUTTON_HERO",
			                     menuSprites[1],
			                     delegate() {  OnClickMenuButton(1);  },
			                     shouldUpdateNubmer, true);
			menuButtons[2].Setup("MAINUI_BUTTON_EQUIPMENT",
			                     menuSprites[2],
			                     delegate() {  OnClickMenuButton(2);  },
			                     shouldUpdateNubmer, true);
			menuButtons[3].Setup("MAINUI_BUTTON_GACHA",
			                     menuSprites[3],
			                     delegate() {  OnClickMenuButton(3);  },
			                     shouldUpdateNubmer, true);
			menuButtons[4].Setup("MAINUI_BUTTON_SHOP",
			                     menuSprites[4],
			                     delegate() {  OnClickMenuButton(4);  },
			                     shouldUpdateNubmer, true);
			menuButtons[5].Setup("MAINUI_BUTTON_SOCIAL",
			                     menuSprites[5],
			                     delegate() {  OnClickMenuButton(5);  },
			                     shouldUpdateNubmer, true);

			tutorialHighlightGO.SetActive(false);
		}
	}

	/*Dealing with the case when the previous battle screen should be terminated*/
	public void SkipLoadStage(ServerEvent e)
	{
		// On a successful START_GAME reply, it builds a match result from the loaded stage data
		// and submits it without a battle being played. Every objective is marked WIN, every enemy
		// of every wave is KILLED with 0 as its second argument, and each hero passes its hp
		// twice.
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			// Detaches this object from START_GAME before building the result.
			EventManager.GetInstance().removeEventListener(ServerEvent.START_GAME, gameObject);

			GameData g = StageDataLoader.GetInstance().GetGameData();
			List<StageObjectiveServerData> objectiveList = new List<StageObjectiveServerData>();
			List<MatchResultMonsterServerData> enermyList = new List<MatchResultMonsterServerData>();
			List<MatchResultHeroServerData> heroList = new List<MatchResultHeroServerData>();
			List<StagePropsServerData> propsList = new List<StagePropsServerData>();
			List<StageLimitServerData> limitList = new List<StageLimitServerData>();

			foreach (var objective in g.objectives)
			{
				//Consider the objective as finished
				StageObjectiveServerData obd = new StageObjectiveServerData(objective.stageObjectiveID, objective.name, objective.description, objective.type, objective.isMain, (int)objective.value1, (int)objective.value2, BattleDefine.BattleResultType.WIN);

				objectiveList.Add(obd);
			}

			for (int i = 0; i < g.waves.Count; ++i)
			{
				for (int ii = 0; ii < g.waves[i].enermyList.Count; ++ii)
				{
					MatchResultMonsterServerData mrmsd = new MatchResultMonsterServerData((int)g.waves[i].enermyList[ii].id, 0, (int)g.waves[i].enermyList[ii].def, (int)g.waves[i].enermyList[ii].attack, g.waves[i].enermyList[ii].cooldown, g.waves[i].enermyList[ii].attackRange.attackRange, g.waves[i].enermyList[ii].monsterID, g.waves[i].enermyList[ii].element, MatchResultMonsterServerData.MonsterStatus.KILLED);
					enermyList.Add(mrmsd);
				}
			}

			for (int i = 0; i < g.heroesList.Count; ++i)
			{
				if (g.heroesList[i] != null)
				{
					// The hero at list index 4 carries the friend's user ID from the game data,
					// and the other heroes pass 0. Null slots are skipped, so heroList can be
					// shorter than heroesList.
					MatchResultHeroServerData mrhsd = new MatchResultHeroServerData((int)g.heroesList[i].bagID, (int)g.heroesList[i].cardID, g.heroesList[i].element, (i == 4 ? StageDataLoader.GetInstance().GetGameData().friendUserID : 0), (int)g.heroesList[i].hp, (int)g.heroesList[i].hp, (int)g.heroesList[i].atk, (int)g.heroesList[i].def, (int)g.heroesList[i].rcv, 0, 0);
					heroList.Add(mrhsd);
				}
			}

			// Ends up holding the last COIN limit's value, truncated to int, and becomes the
			// fourth MatchResultServerData argument. It stays 0 if no COIN limit exists. Example:
			// a COIN limit of 150.7 gives b3 = 150 and an acquiredVal of 150.7.
			int b3 = 0;

			for (int i = 0; i < g.limitList.Count; ++i)
			{
				float acquiredVal = 0f;
				// Only COIN limits are reported as reached, with their full value; any other limit
				// type is submitted with 0 acquired.
				switch (g.limitList[i].type)
				{
					case StageLimitServerData.LimitType.COIN:
						acquiredVal = g.limitList[i].value;
						b3 = (int)g.limitList[i].value;
						break;
					default:
						acquiredVal = 0f;
						break;
				}

				StageLimitServerData sld = new StageLimitServerData(g.limitList[i].stageLimitID,
				                                                    g.limitList[i].type,
				                                                    acquiredVal);

				limitList.Add(sld);
			}

			// Stats are written as for a match with no moves or combos. Total_Wave gets
			// waves.Count - 1, so a stage with 3 waves adds 2.
			StatisticController.GetInstance().SetMaxBattleStat(BattleStatName.Number_Of_Move, 0);
			StatisticController.GetInstance().AddToBattleStat(BattleStatName.Total_Combo, 0);
			StatisticController.GetInstance().AddToBattleStat(BattleStatName.Total_Wave, g.waves.Count - 1);
			StatisticController.GetInstance().SetMaxBattleStat(BattleStatName.Max_Number_Of_Accumulated_Combo, 0);

			MatchResultServerData matchResultServerData = new MatchResultServerData((int)GlobalData.GetInstance().currentStage,
			                                                                        (int)GlobalData.GetInstance().currentTeamId,
			                                                                        g.stageInfo.userStageID,
			                                                                        b3,
			                                                                        0, 0,
			                                                                        propsList,
			                                                                        objectiveList,
			                                                                        enermyList,
			                                                                        heroList,
			                                                                        limitList);
			// No listener for the reply is registered in this method.
			ServerConnection.GetInstance().SubmitMatchResult(matchResultServerData);
		}
		else
		{
			showErrorPopup(e.error);
		}
	}

	/// <summary>
	/// Reuses MainUIConfig's AP recover popup with out-of-AP text. onRecoveredAp goes to
	/// SetupAndShow, whereas the AP button case in OnClickMenuButton passes null.
	/// </summary>
	public void ShowNotEnoughApPopup(Action onRecoveredAp)
	{
		MainUIApRecoverPopup apRecoverPopup = MainUIConfig.GetInstance().GetApRecoverPopup();
		apRecoverPopup.SetTitle("OUT_OF_AP_TITLE");
		apRecoverPopup.SetDescription("OUT_OF_AP_DESCRIPTION");
		apRecoverPopup.SetupAndShow(onRecoveredAp);
	}

	/// <summary>
	/// Offers two routes: the hero bag, or the general shop opened with ShopType.SLOT as its first
	/// page parameter.
	/// </summary>
	public void ShowHeroSlotFullPopup(Action onExpaned)
    {
		MainUIPopupData popupData = new MainUIPopupData("ALERT_HERO_LIST_FULL");
		popupData.SetButton01(new MainUIGeneralPopup_ButtonData("GOTO_HERO_PAGE", () => {
			Game.mainUIController.PageShow(MainUIPage.HERO_BAG);
		}));
		popupData.SetButton02(new MainUIGeneralPopup_ButtonData("BUY_SLOT", () => {
			Game.mainUIController.PageShow(MainUIPage.SHOP_GENERAL, true, ShopData.ShopType.SLOT);
		}));
        MainUIPopUpController.Show(popupData);
    }
    /// <summary>
    /// Same layout as the hero popup, with the equipment bag as the first route.
    /// </summary>
    public void ShowEquipSlotFullPopup(Action onExpaned)
    {
		MainUIPopupData popupData = new MainUIPopupData("ALERT_EQUIP_LIST_FULL");
		popupData.SetButton01(new MainUIGeneralPopup_ButtonData("GOTO_EQUIP_PAGE", () => {
			Game.mainUIController.PageShow(MainUIPage.EQUIPMENT_BAG);
		}));
		popupData.SetButton02(new MainUIGeneralPopup_ButtonData("BUY_SLOT", () => {
			Game.mainUIController.PageShow(MainUIPage.SHOP_GENERAL, true, ShopData.ShopType.SLOT);
		}));
        MainUIPopUpController.Show(popupData);
    }
    /// <summary>
    /// When both bags are full, the two buttons lead to the hero and equipment bags, and no shop
    /// option is offered.
    /// </summary>
    public void ShowBothSlotFullPopup(Action onExpaned)
    {
		MainUIPopupData popupData = new MainUIPopupData("ALERT_HERO_EQ_SLOT_FULL");
		popupData.SetButton01(new MainUIGeneralPopup_ButtonData("GOTO_HERO_PAGE", () => {
			Game.mainUIController.PageShow(MainUIPage.HERO_BAG);
		}));
		popupData.SetButton02(new MainUIGeneralPopup_ButtonData("GOTO_EQUIP_PAGE", () => {
			Game.mainUIController.PageShow(MainUIPage.EQUIPMENT_BAG);
		}));
        MainUIPopUpController.Show(popupData);
    }

	/// <summary>
	/// Closing means switching to the given page; the current page is faded out as part of that
	/// switch.
	/// </summary>
	public void CloseCurrentPage(MainUIPage mainUIPage)
	{
		PageShow(mainUIPage);
	}

	/// <summary>
	/// Returns false when a fade is running or when lastPage is already the current page.
	/// </summary>
	public bool LastPageShow(bool withFadeAnim = true)
	{
		return PageShow(lastPage, withFadeAnim);
	}

	/// <summary>
	/// Returns false and does nothing while a fade is running or when the target is the page
	/// already shown. CHAPTER_SELECTION and SHOP_GENERAL are exempt from the same-page check and
	/// switch again even when current. Example: in the tutorial, PageShow(MAIN) becomes
	/// HOME_TUTORIAL before that check, so it is refused if HOME_TUTORIAL is current.
	/// </summary>
	public bool PageShow(MainUIPage toPage, bool withFadeAnim = true, params object[] parameters)
	{
		if (fading)
		{
			return false;
		}

		//a player in the tutorial has the tutorial home as the home page
		if (toPage == MainUIPage.MAIN && Game.tutorial.isTutorial)
		{
			toPage = MainUIPage.HOME_TUTORIAL;
		}

		if (currentPage == toPage && toPage != MainUIPage.CHAPTER_SELECTION && toPage != MainUIPage.SHOP_GENERAL)
		{
			return false;
		}

		SwitchFlow(toPage, parameters);

		return true;
	}

	partial void OnSwitchStart(MainUIPage toPage);
	partial void ShowOldPage(MainUIPage toPage, object[] parameters);

	/// <summary>
	/// Sets fading before the fade-out starts, so later PageShow calls are refused until the new
	/// page finishes fading in or a branch clears the flag. setColliderEnable(true) here is paired
	/// with setColliderEnable(false) at the end points of the flows.
	/// </summary>
	void SwitchFlow(MainUIPage toPageId, params object[] parameters)
	{
		OnSwitchStart(toPageId);

		//Start the logging of the page switching timer
		TimeLog.Add("PageSwitch-" + toPageId);

		setColliderEnable(true);
		//Hide the title
		hideTitle();

		fading = true;

		FadeOutFlow(toPageId, () =>{
			// The new page is loaded only after the old one is dismissed. The same parameters go
			// to both FadeOutFlow and LoadNewPage.
			StartCoroutine(LoadNewPage(toPageId, parameters));
		},
		parameters);
	}

	/// <summary>
	/// Coroutine that waits a frame, refreshes the menu buttons, unloads unused assets and waits
	/// another frame. A page with a canvas setting then takes the canvas flow; any other page is
	/// shown through SwitchPage and FadeInFlow.
	/// </summary>
	IEnumerator LoadNewPage(MainUIPage toPageId, params object[] parameters)
	{
		goingPage = toPageId;
		var newCanvasSetting = MainUIConfig.GetInstance().canvasSetting.GetSetting(toPageId);

		yield return null;
		
		// update menu buttons
		Game.mainUIController.UpdateMenuButton();
		
		Resources.UnloadUnusedAssets();

		yield return null;

		if (newCanvasSetting != null)
		{
			//Notify that this is a new page
			isCurrentPageNewFlow = true;

			var newInstance = GetUICanvas(newCanvasSetting, mainContentStagingLayer_RT);

			// If the canvas declines setup, it is destroyed and the fade state is cleared, while
			// currentPage and lastPage keep their values.
			if (newInstance.ShouldSetupAndShow())
			{
				// Holds input events under the FADE_IN key. The hold is released in the async task
				// that runs after the show tween.
				EventSystemManager.AddHold(this, "FADE_IN");

				//Register the current Canvas object
				currentPage = toPageId;
				currentMainUICanvas = newInstance;

				currentMainUICanvas.mainUISetting = newCanvasSetting;
				currentMainUICanvas.parameters = parameters;
				currentPageObject = null;

				UpdateDisplayData(null);

				clickedMenuButton = MainUIPage.NONE;

				// The show tween starts only when the canvas invokes this action from its setup,
				// so fading stays set until that happens.
				newInstance.SetSetupCompleteAction(() => {
					// The canvas shows at once when its setting asks for instant show or when
					// lastPage is NONE, as for the first page after the scene starts. Otherwise
					// the tween length is 0.2.
					bool isInstant = newCanvasSetting.isInstantShow || lastPage == MainUIPage.NONE;

					Tween.Add(
						gameObject,
						isInstant ? 0f : 0.2f,
						() => {
							// At tween start the canvas leaves the staging layer for the content
							// layer and is centred.
							newInstance.SetParent(mainContentLayer_RT);

							newInstance.transform.localPosition = Vector3.zero;

							newInstance.OnBeforeShow();

							backgroundController.StartFadeIn();
						},
						(offset) => {
							// Each tween step hands the same offset to the background and the
							// canvas, so they animate together.
							backgroundController.FadeIn(offset);
							newInstance.OnShow(offset);
						},
						() => {
							setColliderEnable(false);

							backgroundController.EndFadeIn();

							// fading is cleared when the tween ends, before the async OnAfterShow
							// task runs.
							fading = false;

							setColliderEnable(false);

							TaskController.RunAsync(() => {
								newInstance.OnAfterShow();

								blackSprite.SetActive(false);

								EventSystemManager.RemoveHold(this, "FADE_IN");
							});
						},
						EaseType.linear
					);

				}
				);
				//Each Canvas will have their own method that serves as the one that actually processes the initial startup
				newInstance.Setup();
			}
			else
			{
				newInstance.Destroy();
				fading = false;
				setColliderEnable(false);
			}

		}
		else
		{
			//Register the current Canvas object
			currentPage = toPageId;

			// SwitchPage must set currentPageObject for old pages, since the next line calls
			// PlayBackgroundMusic on it.
			SwitchPage(toPageId, parameters);

			currentPageObject.PlayBackgroundMusic();

			FadeInFlow(toPageId, () => {
				setColliderEnable(false);
			});
		}

		yield return null;

	}

	/// <summary>
	/// Instantiates the setting's canvas prefab under the given parent, passing true to
	/// InstantiateAt as is.
	/// </summary>
	MainUICanvas GetUICanvas(MainUICanvasSetting mainUICanvasSetting, RectTransform parentT)
	{
		var newUIObj = mainUICanvasSetting.mainUICanvas_Prefab.InstantiateAt(parentT, true);

		return newUIObj;
	}

	#region Switcher Flow

	/// <summary>
	/// There are three cases. A canvas page that agrees to dismiss is tweened out and destroyed,
	/// and one that refuses ends the switch. An old page fades the background over 0.2 and is
	/// hidden, and with no current page the hide is immediate.
	/// </summary>
	public void FadeOutFlow(MainUIPage toPageId, Action onComplete, params object[] parameters)
	{
		//Some objects require prior knowledge of some parameters, hence it is embedded here (works for BG)
		var newSetting = MainUIConfig.GetInstance().canvasSetting.GetSetting(toPageId);
		backgroundController.SetTargetBackground(newSetting, parameters);

		if (isCurrentPageNewFlow)
		{
			// When the canvas refuses to be dismissed, onComplete is never called. No new page
			// loads, and the current canvas stays with isCurrentPageNewFlow still true.
			if (currentMainUICanvas.ShouldDismiss(toPageId, parameters))
			{
				// Cleared as the dismiss starts, so a later FadeOutFlow does not use the canvas
				// destroyed below. LoadNewPage sets it again for the next canvas page.
				isCurrentPageNewFlow = false;

				EventSystemManager.AddHold(this, "FADE_OUT");

				Tween.Add(gameObject,
					(currentMainUICanvas.mainUISetting.isInstantDismiss ? 0f : 0.2f), () => {
						currentMainUICanvas.OnBeforeDismiss();
						backgroundController.StartFadeOut();
					}, (offset) => {
						backgroundController.FadeOut(offset);
						currentMainUICanvas.OnDismiss(offset);
					}, () => {
					backgroundController.EndFadeOut();

					//The old Canvas is finally released
					EventSystemManager.RemoveHold(this, "FADE_OUT");

					currentMainUICanvas.OnAfterDismiss();
					currentMainUICanvas.Destroy();
					currentMainUICanvas = null;

					// lastPage takes the outgoing page only after its dismissal finishes, just
					// before the next page loads.
					lastPage = currentPage;

					onComplete();
				}, EaseType.linear
				);
			}

			else
			{
				fading = false;
				setColliderEnable(false);
			}
		}
		else
		{
			// With no page shown yet, as at scene start, onComplete runs at once, with no tween
			// and no event hold.
			if (currentPage == MainUIPage.NONE)
			{
				backgroundController.EndFadeOut();
				CurrentPageHide();
				onComplete();
			}
			else
			{
				EventSystemManager.AddHold(this, "FADE_OUT");

				backgroundController.StartFadeOut();
				Tween.Add(gameObject, 0.2f, (offset) => {
					backgroundController.FadeOut(offset);
				}, () => {
					backgroundController.EndFadeOut();

					//The old Canvas is finally released
					EventSystemManager.RemoveHold(this, "FADE_OUT");

					CurrentPageHide();
					lastPage = currentPage;

					onComplete();
				}, EaseType.linear
				);
			}
		}

	}

	/// <summary>
	/// Used by the old page flow in LoadNewPage. It clears fading when the background tween ends
	/// and then runs onComplete.
	/// </summary>
	public void FadeInFlow(MainUIPage toPage, Action onComplete)
	{
		//Canvas is fading in
		backgroundController.StartFadeIn();
		Tween.Add(gameObject, 0.2f, (offset) => {
			backgroundController.FadeIn(offset);
		}, () => {
			backgroundController.EndFadeIn();
			fading = false;
			onComplete();
		}, EaseType.linear
		);
	}

	/// <summary>
	/// Hides and deactivates the old-flow page object. It does nothing when currentPage is NONE,
	/// and canvas pages are left to FadeOutFlow.
	/// </summary>
	public void CurrentPageHide()
	{
		if (currentPage == MainUIPage.NONE)
		{
			return;
		}

		if (currentPageObject != null)
		{
			currentPageObject.Hide();
		}

		if (currentPageObject != null)
		{
			currentPageObject.gameObject.SetActive(false);
		}
	}
	#endregion

	/// <summary>
	/// Back input is ignored while EventSystemManager is not accepting events, and an open popup
	/// takes it first. Otherwise an old page gets an onClickBack message. A canvas page handles
	/// back, with the select sound, when it is MAIN or when its title bar allows going back.
	/// </summary>
	public override void onClickBack(bool isAndroidBackButton = false)
	{
		if (!EventSystemManager.isAcceptingEvent)
		{
			return;
		}
		if (MainUIPopUpController.SendBackButtonEvent())
		{
			return;
		}
		if (currentPageObject != null)
		{
			currentPageObject.SendMessage("onClickBack");
		}
		if (currentMainUICanvas != null)
		{
			if (currentMainUICanvas.mainUISetting.mainUICanvasId == MainUIPage.MAIN)
			{
				AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

				currentMainUICanvas.OnClickBack();
			}
			else
			{
				if(currentMainUICanvas.titleBar != null && currentMainUICanvas.titleBar.canClickBack)
				{
					AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

					currentMainUICanvas.OnClickBack();
				}
			}
		}
	}

	/// <summary>
	/// Shows old pages through the partial ShowOldPage, then refreshes the red dots and resets the
	/// menu click marker.
	/// </summary>
	private void SwitchPage(MainUIPage toPage, object[] parameters)
	{
		ShowOldPage(toPage, parameters);
		UpdateDisplayData(null);

		clickedMenuButton = MainUIPage.NONE;
	}

	/// <summary>
	/// Restores the player info and runs the start-up page choice that Start left out on the
	/// battle-result path.
	/// </summary>
	public void afterBattleResult()
	{
		ShowPlayerInfo();
		gogogo();
	}

	/// <summary>
	/// Chosen with OK on the recovery prompt. It sets world and stage to 0, picks the first team,
	/// reloads the saved stage through StageDataLoader and goes straight to the battle screen.
	/// </summary>
	void RestoreStageData()
	{
		GlobalData.GetInstance().currentWorld = 0;
		GlobalData.GetInstance().currentStage = 0;
		GlobalData.GetInstance().currentTeamId = ServerConnection.GetInstance().GetTeamList()[0].teamId;

		StageDataLoader.GetInstance();
		StageDataLoader.LoadStageData();
		StageDataLoader.GetInstance().LoadFromServer();
		StageDataLoader.GetInstance().GetTeam();

		AutoFade.LoadLevelAsync(ScreenId.BATTLE_SCREEN, 0f, 0f, Color.black, true);
	}

	/// <summary>
	/// Chosen with CANCEL. It submits the saved stage as a loss, with every objective LOSE and
	/// empty enemy, hero and props lists. If there is no game data, no stage info or no positive
	/// userStageID, the server is skipped and the callback runs as a success.
	/// </summary>
	void NotRestoreStageData()
	{
		StageDataLoader.GetInstance();
		StageDataLoader.LoadStageData();

		GameData g = StageDataLoader.GetInstance().GetGameData();


		if (g == null || g.stageInfo == null || g.stageInfo.userStageID <= 0)
		{
			NotRestoreStageDataCallback(new ServerEvent(ServerEvent.END_GAME, ServerEvent.ServerResultCode.SUCCESS, null));
			return;
		}

		List<StageObjectiveServerData> objectiveList = new List<StageObjectiveServerData>();
		List<MatchResultMonsterServerData> enermyList = new List<MatchResultMonsterServerData>();
		List<MatchResultHeroServerData> heroList = new List<MatchResultHeroServerData>();
		List<StagePropsServerData> propsList = new List<StagePropsServerData>();
		List<StageLimitServerData> limitList = new List<StageLimitServerData>();

		for (int i = 0; i < g.objectives.Count; ++i)
		{
			StageObjectiveServerData obd = new StageObjectiveServerData(g.objectives[i].stageObjectiveID,
			                                                            g.objectives[i].name,
			                                                            g.objectives[i].description,
			                                                            g.objectives[i].type,
			                                                            g.objectives[i].isMain,
			                                                            (int)g.objectives[i].value1,
			                                                            (int)g.objectives[i].value2,
			                                                            BattleDefine.BattleResultType.LOSE);

			objectiveList.Add(obd);
		}

		MatchResultServerData matchResultServerData = new MatchResultServerData((int)GlobalData.GetInstance().currentStage,
		                                                                        (int)GlobalData.GetInstance().currentTeamId,
		                                                                        g.stageInfo.userStageID,
		                                                                        0, 0,
		                                                                        0,
		                                                                        propsList,
		                                                                        objectiveList,
		                                                                        enermyList,
		                                                                        heroList,
		                                                                        g.limitList);

		// The submitted result is also stored in GlobalData.matchResultServerData.
		GlobalData.GetInstance().matchResultServerData = matchResultServerData;

		// The callback runs on the END_GAME reply.
		EventManager.GetInstance().addEventListener(ServerEvent.END_GAME, gameObject, "NotRestoreStageDataCallback");

		ServerConnection.GetInstance().SubmitMatchResult(matchResultServerData);
	}

	void NotRestoreStageDataCallback(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			// Saved battle and stage data are deleted only on success, so after a failed submit,
			// gogogo's HasStageData check still finds the saved stage.
			StageDataLoader.DestroyMe();
			LevelSerializer.RemoveBattleData();
			LevelSerializer.RemoveStageData();

			blackSprite.SetActive(false);
			PageShow(MainUIPage.MAIN, false);
		}
		else
		{
			showErrorPopup(e.error);
		}
	}

	/// <summary>
	/// Sets up player info and picks the first page. Saved stage data brings up the recovery prompt
	/// first. Otherwise, a positive currentStage and currentWorld route back by world type: RANK to
	/// ranking, GAME to chapter selection with the world, HUNTING to home, any other type to stage
	/// selection with its chapter. Missing or unavailable stage data goes home, and a pending story
	/// list comes next, then home.
	/// </summary>
	void gogogo()
	{
		uIPlayerInfo.SetUp();

		if (LevelSerializer.HasStageData())
		{
			showAlertPopup(StringDefine.RECOVER_STAGE_DATA,
			               StringDefine.CANCEL,
			               StringDefine.OK,
			               NotRestoreStageData,
			               RestoreStageData);
		}
		else
		{
			blackSprite.SetActive(false);
			if ((int)GlobalData.GetInstance().currentStage > 0 && (int)GlobalData.GetInstance().currentWorld > 0)
			{
				UIStageData uIStageData = UIStageData.Get((int)GlobalData.GetInstance().currentStage);

				if (uIStageData != null && uIStageData.chapterData != null && uIStageData.worldData != null && uIStageData.isAvailable)
				{
					if (uIStageData.worldData.worldType == World.WorldType.RANK)
					{
						PageShow(MainUIPage.RANKING, false);
					}
					else if (uIStageData.worldData.worldType == World.WorldType.GAME)
					{
						PageShow(MainUIPage.CHAPTER_SELECTION, false, uIStageData.worldData);
					}
					else if (uIStageData.worldData.worldType == World.WorldType.HUNTING)
					{
						PageShow(MainUIPage.MAIN, false);
					}
					else
					{
						PageShow(MainUIPage.STAGE_SELECTION, false, uIStageData.chapterData);
					}
				}
				else
				{
					PageShow(MainUIPage.MAIN, false);
				}
			}
			else if (GlobalData.GetInstance().lastReadingStory != null && GlobalData.GetInstance().lastReadingStory.Count > 0)
			{
				List<UIChapterData> uIChapterData = GlobalData.GetInstance().lastReadingStory;
				// Cleared before the page opens, so the story list is used only once.
				GlobalData.GetInstance().lastReadingStory = null;
				Game.mainUIController.PageShow(MainUIController.MainUIPage.STORYBOOK_CHAPTER_SELECTION, true, uIChapterData);
			}
			else
			{
				// The black cover returns when no page has been left yet; the canvas flow removes
				// it after its show tween.
				if (lastPage == MainUIPage.NONE)
				{
					blackSprite.SetActive(true);
				}
				PageShow(MainUIPage.MAIN, false);
			}
		}
	}

	/// <summary>
	/// Maps button indexes to pages and records the choice in clickedMenuButton. Indexes 0 to 5 are
	/// the six menu buttons, 6 is the game menu, 7 opens the AP recover popup without a page
	/// change, 8 is the IAP shop and 9 is the coin shop. In the tutorial, 6, 8 and 9 set index to
	/// -1 and 7 does nothing, so no page opens. An index above 9 matches no case and switches to
	/// MAIN.
	/// </summary>
	public void OnClickMenuButton(int index)
	{
		MainUIPage goToPage = MainUIPage.MAIN;
		switch (index)
		{
			case 0:
				clickedMenuButton = MainUIPage.MAIN;
				goToPage = MainUIPage.MAIN;
				break;
			case 1:
				clickedMenuButton = MainUIPage.HERO_BAG;
				goToPage = MainUIPage.HERO_BAG;
				break;
			case 2:
				clickedMenuButton = MainUIPage.EQUIPMENT_BAG;
				goToPage = MainUIPage.EQUIPMENT_BAG;

				break;
			case 3:
				if(Game.tutorial.isTutorial)
				{
					clickedMenuButton = MainUIPage.GACHA_TUTORIAL;
					goToPage = MainUIPage.GACHA_TUTORIAL;
				}
				else
				{
					clickedMenuButton = MainUIPage.GACHA;
					goToPage = MainUIPage.GACHA;
				}
				break;
			case 4:
				clickedMenuButton = MainUIPage.SHOP_MENU;
				goToPage = MainUIPage.SHOP_MENU;

				break;
			case 5:
				clickedMenuButton = MainUIPage.SOCIAL;
				goToPage = MainUIPage.SOCIAL;
				break;
			case 6:
				clickedMenuButton = MainUIPage.GAME_MENU;
				goToPage = MainUIPage.GAME_MENU;

				if (Game.tutorial.isTutorial)
				{
					index = -1;
				}

				break;
			case 7:
				if (!Game.tutorial.isTutorial)
				{
					MainUIApRecoverPopup apRecoverPopup = MainUIConfig.GetInstance().GetApRecoverPopup();
					apRecoverPopup.SetTitle("AP_RECOVER_TITLE");
					apRecoverPopup.SetDescription("AP_RECOVER_DESCRIPTION");
					apRecoverPopup.SetupAndShow(null);
				}
				break;
			case 8:
				clickedMenuButton = MainUIPage.SHOP_IAP;
				goToPage = MainUIPage.SHOP_IAP;

				if (Game.tutorial.isTutorial)
				{
					index = -1;
				}

				break;
			case 9:
				clickedMenuButton = MainUIPage.SHOPBUYCOIN;
				goToPage = MainUIPage.SHOPBUYCOIN;

				if (Game.tutorial.isTutorial)
				{
					index = -1;
				}

				break;
		}
		if (index >= 0 && index != 7)
		{
			if (index == 6)
			{
				AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_setting_button");
			}
			else
			{
				AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			}

			// Goes through PageShow, so a click during a fade or on the current page is dropped
			// after its sound has played.
			CloseCurrentPage(goToPage);
		}
	}

	/// <summary>
	/// Copies the UI selections into GlobalData, clears the icon and sprite caches and unused
	/// assets, then starts loading the stage. Indexing the team list with gameSetting.lastTeam
	/// throws if that value is out of range.
	/// </summary>
	public void GoBattleScene()
	{
		Team t = ServerConnection.GetInstance().GetTeamList()[(int)GlobalData.GetInstance().gameSetting.lastTeam];

		GlobalData.GetInstance().currentIsHard = isHardMode;
		GlobalData.GetInstance().currentChapter = selectedIslandId1;
		GlobalData.GetInstance().currentHardChapter = selectedIslandId2;

		GlobalData.GetInstance().currentWorld = selectedWorldId;
		GlobalData.GetInstance().currentStage = selectedStageId;

		SlotIconPool.ClearCache(false);
		SpriteCache.ClearCache();
		Resources.UnloadUnusedAssets();

		setColliderEnable(true);

		LoadInGameData();
	}
	
	public void BuyAP()
	{
	}

	public void ShowPlayerInfo ( bool withBar = false, bool withInfo = true, bool withAnim = true )
	{
		uIPlayerInfo.Show ( withBar, withInfo, withAnim );
	}

	public void HidePlayerInfo ( bool withBar = false, bool withAnim = true )
	{
		uIPlayerInfo.Hide ( withBar, withAnim );
	}

	/// <summary>
	/// Deletes any saved stage and battle data first, so gogogo's recovery prompt will not offer
	/// the previous stage. It then listens for START_GAME and asks the loader for the stage with
	/// the current world, stage, team and partner.
	/// </summary>
	public void LoadInGameData()
	{
		LevelSerializer.RemoveStageData();
		LevelSerializer.RemoveBattleData();

		EventManager.GetInstance().addEventListener(ServerEvent.START_GAME, gameObject, "FinishedLoadStage");
		StageDataLoader.GetInstance().LoadFromServer();
		StageDataLoader.GetInstance().GetTeam();

		StageDataLoader.GetInstance().LoadStage((int)GlobalData.GetInstance().currentWorld,
		                                        (int)GlobalData.GetInstance().currentStage,
		                                        GlobalData.GetInstance().currentTeamId,
		                                        GlobalData.GetInstance().partnerUserId,
		                                        GlobalData.GetInstance().partnerTeamId);
	}

	protected void FinishedLoadStage(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			GameData g = StageDataLoader.GetInstance().GetGameData();

			//in audio tester mode (ie when we load from tutorial file for audio testing only), we skip the tutorial
			bool shouldSkipTutorial = false;
			// Reads the SkipTutorStory preference, which defaults to 0 when unset.
			if (g.stageInfo.worldID == 3 && PlayerPrefs.GetInt("SkipTutorStory", 0) == 1)
			{
				shouldSkipTutorial = true;
			}

			// A null or empty story name goes straight to the stage; otherwise the story scene
			// plays first.
			if (g.stageInfo.story == null || g.stageInfo.story == string.Empty || shouldSkipTutorial)
			{
				GoToStage();
			}
			else
			{
				GoToStory(g.stageInfo.story);
			}
		}
		else
		{
			showErrorPopup(e.error);
		}
	}

	/// <summary>
	/// The story scene is always given BATTLE_SCREEN as its next scene, even for worlds that
	/// GoToStage would send to the mini game or tutorial screens.
	/// </summary>
	protected void GoToStory(string storyName)
	{
		StorySceneParam param = new StorySceneParam();
		param.nextScene = ScreenId.BATTLE_SCREEN;
		param.autoNextScript = false;
		param.scriptId = 0;
		param.scriptName = storyName;

		AutoFade.LoadLevelAsync(ScreenId.STORY_SCENE, 0f, 0f, Color.black, true, param, true);
	}

	/// <summary>
	/// Sets fading so that PageShow refuses page switches while the scene loads. It then picks the
	/// scene by world type: GAME to MINI_GAME, TUTORIAL to NEWTUTORIAL, anything else to
	/// BATTLE_SCREEN.
	/// </summary>
	protected void GoToStage()
	{
		fading = true;

		if (ServerConnection.GetInstance().GetWorld((int)GlobalData.GetInstance().currentWorld).type == World.WorldType.GAME)
		{
			AutoFade.LoadLevelAsync(ScreenId.MINI_GAME, 0f, 0f, Color.black, true);
		}
		else if (ServerConnection.GetInstance().GetWorld((int)GlobalData.GetInstance().currentWorld).type == World.WorldType.TUTORIAL)
		{
			AutoFade.LoadLevelAsync(ScreenId.NEWTUTORIAL, 0f, 0f, Color.black, true);
		}
		else
		{
			AutoFade.LoadLevelAsync(ScreenId.BATTLE_SCREEN, 0f, 0f, Color.black, true);
		}
	}

	#region title
	/// <summary>
	/// The overloads fill any missing argument with a null sorting callback or an empty count text.
	/// </summary>
	public void showTitle(string titleText)
	{
		uITitle.Show(titleText, null, string.Empty);
	}
	public void showTitle(string titleText, UITitle.ClickedSortingCallback clickedSortingCallback)
	{
		uITitle.Show(titleText, clickedSortingCallback, string.Empty);
	}
	public void showTitle(string titleText, UITitle.ClickedSortingCallback clickedSortingCallback, string countText)
	{
		uITitle.Show(titleText, clickedSortingCallback, countText);
	}
	public void showTitle(string titleText, string countText)
	{
		uITitle.Show(titleText, null, countText);
	}

	/// <summary>
	/// Reading uITitle creates the title on first use, so this call can instantiate it.
	/// </summary>
	public void hideTitle()
	{
		uITitle.Hide();
	}
	#endregion

	//refresh the red dots. can be mail, social, achievement, bags
	public void UpdateDisplayData(CustomEvent e)
	{
		// The event argument is ignored. Each call starts a new SetupRedDot coroutine on this
		// controller, so the coroutine stops if this object is disabled or destroyed.
		StartCoroutine(ServerConnection.GetInstance().SetupRedDot());
	}

	void Destroy()
	{
		// Removes listeners registered under this controller's object, such as
		// SYNC_RED_DOT_DISPLAY and the server event callbacks.
		EventManager.RemoveAllEventListeners(gameObject);
	}

}
