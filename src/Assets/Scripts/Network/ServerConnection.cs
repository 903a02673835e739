using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Server connection: the requests to the game server (JSON posted to serverAddress/endpoint), the session and
/// the player's data read from the local store.
/// </summary>
public partial class ServerConnection : MonoBehaviour
{
	/// <summary>The game server's address (a setting: the player and the tests point it at the server on this machine).</summary>
	public static string serverAddress = "http://localhost:7350";
	public static bool isSamsungBuild = false;

	public string updateLink = string.Empty;

	private static ServerConnection mInstance = null;

	protected string mToken = string.Empty;
	protected DateTime mExpireDate = DateTime.MinValue;
	protected int mUserId;
	protected string mUsername = string.Empty;
	protected string mSecret = string.Empty;

	protected List<string> mLanguageList = new List<string>();

	private List<ServerRequest> mRequests = new List<ServerRequest>();

	public static ServerConnection GetInstance()
	{
		// A ServerConnection already in the scene is used first. Otherwise one is made.
		if (mInstance == null)
		{
			ServerConnection sc = FindObjectOfType<ServerConnection>();
			if (sc != null)
				mInstance = sc;
			else
				mInstance = new GameObject("ServerConnection").AddComponent<ServerConnection>();
		}
		return mInstance;
	}

	private void Awake()
	{
		// The instance, its pending requests and its coroutines live across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	public string token
	{
		get { return mToken; }
	}

	public string username
	{
		get { return mUsername; }
	}

	public string resourcePath
	{
		get { return serverAddress + "/resource"; }
	}

	/// <summary>How long an explorer is away, in seconds (a setting of the server's config).</summary>
	public int explorerPeriod
	{
		get { return Game.GetConfigValue<int>("explorerPeriod"); }
	}

	/// <summary>How long one point of stamina takes to recover, in seconds (a setting of the server's config).</summary>
	public int energyRecoverPeriod
	{
		get { return Game.GetConfigValue<int>("energyRecoverPeriod"); }
	}

	/// <summary>Where downloaded content is kept on the device.</summary>
	public string dlcDiskPath
	{
		get { return Application.persistentDataPath + "/dlc"; }
	}

	#region Account

	/// <summary>Whether this device holds a registered player.</summary>
	public bool isRegister()
	{
		// Both a positive user id and a non-empty secret are needed. Either one alone counts as
		// not registered.
		return PlayerPrefs.GetInt("UserId", 0) > 0 && PlayerPrefs.GetString("Secret", string.Empty) != string.Empty;
	}

	public virtual void MemberRegister(string name)
	{
		UIController.getInstance().showLoading();
		// Without this, Post would attach the old token to the register call.
		RemoveToken();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "register";
		data["name"] = name;
		data["device"] = SystemInfo.deviceModel + " (" + SystemInfo.deviceName + ")";
		ServerRequest req = ServerRequest.Create(MemberRegisterHandler);
		SendRequest("auth", data, req);
	}

	/// <summary>The new account's user is saved on the device, then it logs in.</summary>
	protected virtual void MemberRegisterHandler(ServerRequest request)
	{
		if (DispatchedError(request, ServerEvent.LOGIN))
		{
			return;
		}
		ServerReturnData r = request.jsonObj;
		// An answer without an id or a secret is an error (1002). Nothing is saved, so isRegister
		// stays false.
		if (r.user == null || r.user.userID == 0 || string.IsNullOrEmpty(r.user.secret))
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		// The credentials are saved before logging in, so they survive even if the app closes
		// during the login.
		PlayerPrefs.SetInt("UserId", r.user.userID);
		PlayerPrefs.SetString("UserName", r.user.name);
		PlayerPrefs.SetString("Secret", r.user.secret);
		PlayerPrefs.Save();
		// The register request leaves the retry list before the login request is queued, so Retry
		// sends the login.
		DestroyRequest(request);
		MemberLogin();
	}

	public virtual void MemberLogin()
	{
		UIController.getInstance().showLoading();
		// The old token is cleared so that no token goes with the login request.
		RemoveToken();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "login";
		data["userID"] = PlayerPrefs.GetInt("UserId", 0);
		data["secret"] = PlayerPrefs.GetString("Secret", string.Empty);
		data["device"] = SystemInfo.deviceModel + " (" + SystemInfo.deviceName + ")";
		ServerRequest req = ServerRequest.Create(LoginByEmailHandler);
		SendRequest("auth", data, req);
	}

	public void RemoveToken()
	{
		mToken = string.Empty;
		mExpireDate = DateTime.MinValue;
	}

	/// <summary>Reschedules the reminders shown when the player has not come back for 3, 7, 14 and 30 days.</summary>
	public void ResetLoginNotification()
	{
		int[] days = { 3, 7, 14, 30 };
		string[] titles = { StringDefine.NOTICE_3_DAYS_LOGIN_TITLE, StringDefine.NOTICE_7_DAYS_LOGIN_TITLE, StringDefine.NOTICE_14_DAYS_LOGIN_TITLE, StringDefine.NOTICE_30_DAYS_LOGIN_TITLE };
		string[] contents = { StringDefine.NOTICE_3_DAYS_LOGIN_CONTENT, StringDefine.NOTICE_7_DAYS_LOGIN_CONTENT, StringDefine.NOTICE_14_DAYS_LOGIN_CONTENT, StringDefine.NOTICE_30_DAYS_LOGIN_CONTENT };

		for (int i = 0; i < days.Length; i++)
		{
			string key = "LOGIN_" + days[i] + "_DAYS";
			int id = PlayerPrefs.GetInt(key, 0);
			// The previous reminder for this interval is cancelled first, so at most one stays
			// pending for each interval.
			if (id != 0)
			{
				SA_Singleton<UM_NotificationController>.instance.CancelLocalNotification(id);
				PlayerPrefs.DeleteKey(key);
			}
			// With notifications off, old reminders are still cancelled but none are scheduled.
			if (GlobalData.GetInstance().gameSetting.notificationEnable > 0)
			{
				// The delay is in seconds, e.g. 3 days = 3*24*60*60 = 259200.
				id = SA_Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titles[i], contents[i], days[i] * 24 * 60 * 60);
				PlayerPrefs.SetInt(key, id);
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>Loads the game's texts, as the server synced them, into StringDefine (isForce: even when loaded already).</summary>
	public void SetupText(bool isForce)
	{
		// Unforced calls run only until texts are first loaded. With an empty text table jsObj may
		// stay null, so the next call tries again.
		if (!isForce && StringDefine.jsObj != null)
		{
			return;
		}

		mLanguageList = new List<string>();
		foreach (ConfigSyncData config in DB.GetInstance().getConfig("languages"))
		{
			// Each config value is a comma list ("a,b" gives two entries). Entries from several
			// configs are all kept, duplicates included.
			mLanguageList.AddRange(config.value.Split(','));
		}

		Dictionary<string, object> texts = new Dictionary<string, object>();
		foreach (ConfigSyncData text in DB.GetInstance().GetList<ConfigSyncData>("text"))
		{
			// A later row with the same name overrides an earlier one.
			texts[text.name] = text.value;
		}
		if (texts.Count > 0)
		{
			StringDefine.Parse(texts);
		}
	}

	public List<int> GetPackIDs(List<DLCReturnData> dlc)
	{
		List<int> packIDs = new List<int>();
		// Distinct pack ids, in the order they were first seen.
		foreach (DLCReturnData d in dlc)
		{
			if (!packIDs.Contains(d.packID))
			{
				packIDs.Add(d.packID);
			}
		}
		return packIDs;
	}

	#endregion

	#region Player data

	/// <summary>Copies the player's record, as last synced, into GlobalData's profile.</summary>
	public virtual void LoadPlayerInfo()
	{
		UserSyncData user = DB.GetInstance().getUser();
		// With no user synced, the profile keeps its old values.
		if (user == null)
		{
			return;
		}
		PlayerProfile profile = GlobalData.GetInstance().playerProfile;
		profile.userId = user.userID;
		profile.username = user.name;
		profile.nickname = user.nickname;
		profile.currentLevel = user.level;
		profile.currentExp = user.exp;
		// nextExp is what the next level needs, read for level + 1.
		profile.nextExp = UserLevelupPreview(user.level + 1);
		profile.coin = user.money;
		profile.diamond = user.diamond;
		profile.friendPoint = user.friendPoint;
		profile.candy = user.candy;
		profile.mysteryBagTicket = user.mysteryBagTicket;
		profile.explorerKey = user.explorerKey;
		profile.rebirthTicket = user.rebirthTicket;
		profile.bombTicket = user.bombTicket;
		profile.shieldTicket = user.shieldTicket;
		profile.hpTicket = user.hpTicket;
		profile.spTicket = user.spTicket;
		profile.cost = user.cost;
		profile.currentStamina = user.stamina;
		profile.maxStamina = user.maxStamina;
		profile.heroSlot = user.heroSlot;
		profile.equipSlot = user.equipSlot;
		profile.friendSlot = user.friendSlot;
		profile.ingameBase = user.ingameBase;
		profile.likeCount = user.likeCount;
		profile.passTutorial = user.passTutorial;
	}

	/// <summary>How many heroes the player's bag holds.</summary>
	public virtual int NumberOfHeroes()
	{
		return GetHeroesList().Count;
	}

	/// <summary>How many equipments the player's bag holds.</summary>
	public virtual int NumberOfEquips()
	{
		return GetEquipmentList().Count;
	}

	public virtual int NumberOfFriends()
	{
		return GetFriendList().Count;
	}

	/// <summary>Whether today's free explorer is still to be used.</summary>
	public virtual bool IsFreeExplorer()
	{
		UserSyncData user = DB.GetInstance().getUser();
		return user != null && user.freeExplorer;
	}

	/// <summary>The equipments that are this hero card's favourite (exclusive) equipment.</summary>
	public virtual List<int> GetFavouriteEquipmentByCardID(int cardID)
	{
		List<int> equipmentIDs = new List<int>();
		foreach (EquipBagSyncData equipment in DB.GetInstance().GetAllEquipments())
		{
			// One entry per equipment id, however many of it the bag holds.
			if (equipment.favouriteEquip == cardID && !equipmentIDs.Contains(equipment.equipmentID))
			{
				equipmentIDs.Add(equipment.equipmentID);
			}
		}
		return equipmentIDs;
	}

	public virtual List<BagHeroes> GetHeroesList()
	{
		return DB.GetInstance().GetList<BagHeroes>("bag");
	}

	/// <summary>A hero card of the catalogue, at this level.</summary>
	public virtual BagHeroes GetHeroCard(int cardID, int level = 1)
	{
		BagHeroes card = DB.GetInstance().GetAllCards().Find(x => x.cardID == cardID);
		// An id not in the catalogue gives a bare hero with only cardID and level set.
		BagHeroes hero = card != null ? new BagHeroes(card) : new BagHeroes { cardID = cardID };
		hero.level = level;
		return hero;
	}

	public virtual List<WorldStaticInfo> GetAllWorlds()
	{
		return DB.GetInstance().GetList<WorldStaticInfo>("world");
	}

	public virtual WorldStaticInfo GetWorld(int worldId)
	{
		return GetAllWorlds().Find(x => x.worldID == worldId);
	}

	public virtual RewardSyncData GetRewardSyncData(int rewardId)
	{
		return GetAllRewards().Find(x => x.rewardID == rewardId);
	}

	public virtual List<ChapterStaticInfo> GetAllChapters()
	{
		return DB.GetInstance().GetList<ChapterStaticInfo>("chapter");
	}

	public virtual List<StageStaticInfo> GetAllStages()
	{
		return DB.GetInstance().GetList<StageStaticInfo>("stage");
	}

	public virtual List<ShopData> GetAllShops()
	{
		return DB.GetInstance().GetList<ShopData>("shop");
	}

	public virtual List<ShopItemData> GetShopItems()
	{
		return DB.GetInstance().GetList<ShopItemData>("shopItem");
	}

	public virtual List<ExchangeSyncData> GetAllExchanges()
	{
		return DB.GetInstance().GetList<ExchangeSyncData>("exchange");
	}

	public virtual List<MessageData> GetMessageList()
	{
		return DB.GetInstance().GetList<MessageData>("message");
	}

	public virtual List<LoginRewardData> GetLoginRewardList()
	{
		return DB.GetInstance().GetList<LoginRewardData>("userLoginReward");
	}

	public virtual List<RewardSyncData> GetAllRewards()
	{
		return DB.GetInstance().GetList<RewardSyncData>("reward");
	}

	public virtual List<ChapterExplorerStaticInfo> GetAllExplorers()
	{
		return DB.GetInstance().GetList<ChapterExplorerStaticInfo>("userExplorer");
	}

	public virtual List<ChapterExplorerItemStaticInfo> GetAllExplorerItems()
	{
		return DB.GetInstance().GetList<ChapterExplorerItemStaticInfo>("explorerItem");
	}

	/// <summary>The announcements; with isAvailableOnly, those that have a banner to show.</summary>
	public virtual List<AnnouncementData> GetAnnouncement(bool isAvailableOnly)
	{
		List<AnnouncementData> list = DB.GetInstance().GetList<AnnouncementData>("announcement");
		// Announcements with no banner are left out when isAvailableOnly is set.
		return isAvailableOnly ? list.FindAll(x => !string.IsNullOrEmpty(x.banner)) : list;
	}

	public virtual List<BaseData> GetAllBaseList()
	{
		return DB.GetInstance().GetList<BaseData>("base");
	}

	public virtual List<BaseData> GetBaseList()
	{
		return DB.GetInstance().GetList<BaseData>("userBase");
	}

	public virtual List<IAPDataContent> GetLocalIAPList()
	{
		return DB.GetInstance().GetList<IAPDataContent>("iap");
	}

	#endregion

	#region Explorer

	/// <summary>Sends an explorer to a chapter.</summary>
	public virtual void StartExplorer(int chapterId)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "start";
		data["chapterID"] = chapterId;
		ServerRequest req = ServerRequest.Create(StartExplorerHandler);
		SendRequest("explorer", data, req);
	}

	protected virtual void StartExplorerHandler(ServerRequest request)
	{
		ExplorerHandler(request, ServerEvent.EXPLORER_START);
	}

	/// <summary>Brings back the explorer of a chapter (0: every finished one) with what it found.</summary>
	public virtual void EndExplorer(int chapterId)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "end";
		data["chapterID"] = chapterId;
		ServerRequest req = ServerRequest.Create(EndExplorerHandler);
		SendRequest("explorer", data, req);
	}

	protected virtual void EndExplorerHandler(ServerRequest request)
	{
		ExplorerHandler(request, ServerEvent.EXPLORER_END);
	}

	void ExplorerHandler(ServerRequest request, string eventType)
	{
		if (DispatchedError(request, eventType))
		{
			return;
		}
		ServerReturnData r = request.jsonObj;
		// The request leaves the retry list only on success. An answer with no result is error
		// 1002, and its request stays for RetryRequest.
		if (r.result != null)
		{
			ServerEvent evt = new ServerEvent(eventType, ServerEvent.ServerResultCode.SUCCESS);
			DestroyRequest(request);
			evt.arguments["result"] = new MatchResultReturnServerData(r.result);
			EventManager.GetInstance().dispatchEvent(evt);
		}
		else
		{
			ServerEvent opEvent = new ServerEvent(eventType, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
		}
	}

	#endregion

	#region Purchases

	/// <summary>A purchase the store has been paid for that the server has not delivered yet.</summary>
	public bool CheckNotFinishPurchase()
	{
		return SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count > 0;
	}

	/// <summary>
	/// Buys a product: a purchase the store has been paid for is delivered by the server (ServerEvent.IAP); when the
	/// store has no payment for it, the purchase ends as cancelled (error 3995).
	/// </summary>
	public virtual void MakeAPurchase(string productID, string name = "", IAPDataContent.IAPType type = IAPDataContent.IAPType.CONSUMABLE, bool isPopup = false)
	{
		UIController.getInstance().showLoading();
		// Nothing is sent when the store holds no purchase of this SKU.
		if (!SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Exists(x => x.SKU == productID))
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.IAP, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(3995);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "purchase";
		data["productID"] = productID;
		data["name"] = name;
		data["type"] = (int)type;
		ServerRequest req = ServerRequest.Create(MakeAPurchaseHandler);
		SendRequest("iap", data, req);
	}

	protected virtual void MakeAPurchaseHandler(ServerRequest request)
	{
		if (DispatchedError(request, ServerEvent.IAP))
		{
			return;
		}
		ServerReturnData r = request.jsonObj;
		if (r.result != null)
		{
			// The store purchase is consumed only after the server has delivered it. The product
			// id is read back from the sent body.
			SA_Singleton<AndroidInAppPurchaseManager>.instance.consume((string)request.body["productID"]);
			ServerEvent evt = new ServerEvent(ServerEvent.IAP, ServerEvent.ServerResultCode.SUCCESS);
			DestroyRequest(request);
			evt.arguments["result"] = new MatchResultReturnServerData(r.result);
			EventManager.GetInstance().dispatchEvent(evt);
		}
		else
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.IAP, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
		}
	}

	/// <summary>The player's purchases (synced with the player's data).</summary>
	public virtual List<IapRecordData> GetIAPPurchaseHistory()
	{
		return DB.GetInstance().GetList<IapRecordData>("iapRecord");
	}

	#endregion

	#region Red dots

	/// <summary>Counts what is new for the menus' red dots (gifts, friend requests and messages, achievements to collect) and tells them.</summary>
	public IEnumerator SetupRedDot()
	{
		if (Game.runtimeData == null)
		{
			// Without runtime data nothing is dispatched, and the red dots keep their old counts.
			yield break;
		}

		RuntimeDB db = Game.runtimeData.db;
		DispatchRedDot(SyncEvent.SYNC_RED_DOT_MAIL, db.giftTable.dataList.Count);
		// Incoming friend requests, plus messages from others that are unread on both the server
		// and the client.
		DispatchRedDot(SyncEvent.SYNC_RED_DOT_SOCIAL, db.friendRequestTable.GetAllIncomingRequest().Count + db.friendMessageTable.Count(x => !x.isSentFromMe && !x.serverIsRead && !x.clientIsRead));
		DispatchRedDot(SyncEvent.SYNC_RED_DOT_ACHIEVEMENT, db.achievementTable.Count(x => x.isCompleted && !x.achievementServerData.collected));
	}

	void DispatchRedDot(string type, int number)
	{
		SyncEvent e = new SyncEvent(type);
		e.arguments["number"] = number;
		EventManager.GetInstance().dispatchEvent(e);
	}

	#endregion

	#region Stage

	/// <summary>Asks the server for a new play of a stage with this team and partner; the answer is the stage's data.</summary>
	public virtual void LoadStage(int worldId, int stageId, int teamId, int partnerUserId, int partnerTeamId)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "new";
		data["worldID"] = worldId;
		data["stageID"] = stageId;
		data["teamID"] = teamId;
		data["partnerUserID"] = partnerUserId;
		data["partnerTeamID"] = partnerTeamId;
		ServerRequest req = ServerRequest.Create(LoadStageHandler);
		SendRequest("stage", data, req);
	}

	protected virtual void LoadStageHandler(ServerRequest request)
	{
		if (DispatchedError(request, ServerEvent.START_GAME))
		{
			return;
		}
		// The raw text is parsed again because StageDataLoader takes a dictionary. Success needs a
		// "stage" key and a non-null Parse.
		Dictionary<string, object> stage = MiniJSON.Json.Deserialize(request.text) as Dictionary<string, object>;
		if (stage != null && stage.ContainsKey("stage") && StageDataLoader.GetInstance().Parse(stage, false) != null)
		{
			ServerEvent evt = new ServerEvent(ServerEvent.START_GAME, ServerEvent.ServerResultCode.SUCCESS);
			DestroyRequest(request);
			EventManager.GetInstance().dispatchEvent(evt);
		}
		else
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.START_GAME, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
		}
	}

	#endregion

	#region Older pages: heroes, equipment, gifts, shop

	/// <summary>Whether a redeem code may be entered (a setting of the server's config).</summary>
	public bool redeemActive
	{
		get { return Game.GetConfigValue<bool>("redeemActive"); }
	}

	/// <summary>The most hero and equipment slots a player may buy (settings of the server's config).</summary>
	public int maxBagSlot
	{
		get { return Game.GetConfigValue<int>("maxBagSlot"); }
	}

	public int maxEquipSlot
	{
		get { return Game.GetConfigValue<int>("maxEquipSlot"); }
	}

	/// <summary>The heroes of the bag that pass the filter, sorted by this order. The filter holds a bit for each
	/// UIDefine.ListFilter (as the sorting popup saves it, 0: none); in each group (element, attack range, size, race)
	/// a hero passes when it matches one of the group's bits, or when none or all of them are set.</summary>
	public virtual List<BagHeroes> GetHeroesList(UIDefine.ListOrder theOrder, int theFilter)
	{
		// Element and race are offset by 1, so element 1 maps to ELEMENTS_WATER and 2 to
		// ELEMENTS_FIRE. aoeType and size map from 0. The bits must stay listed in their enums'
		// order.
		List<BagHeroes> result = GetHeroesList().FindAll(x =>
			FilterGroupMatch(theFilter, (int)x.element - 1, UIDefine.ListFilter.ELEMENTS_WATER, UIDefine.ListFilter.ELEMENTS_FIRE, UIDefine.ListFilter.ELEMENTS_WOOD, UIDefine.ListFilter.ELEMENTS_LIGHT, UIDefine.ListFilter.ELEMENTS_DARK)
			&& FilterGroupMatch(theFilter, (int)x.aoeType, UIDefine.ListFilter.AOE_MELEE, UIDefine.ListFilter.AOE_RANGE, UIDefine.ListFilter.AOE_MAGE)
			&& FilterGroupMatch(theFilter, (int)x.size, UIDefine.ListFilter.SIZE_SMALL, UIDefine.ListFilter.SIZE_MIDDLE, UIDefine.ListFilter.SIZE_BIG)
			&& FilterGroupMatch(theFilter, (int)x.race - 1, UIDefine.ListFilter.RACE_MYTHICAL, UIDefine.ListFilter.RACE_LEGEND, UIDefine.ListFilter.RACE_HERO, UIDefine.ListFilter.RACE_CHAOS, UIDefine.ListFilter.RACE_GROUP, UIDefine.ListFilter.RACE_WILD));
		// Sorting happens after filtering, so only the kept heroes are compared.
		result.Sort((x, y) => CompareByOrder(theOrder, HeroOrderValue(x, theOrder), HeroOrderValue(y, theOrder), x.bagID, y.bagID));
		return result;
	}

	/// <summary>Every hero card of the catalogue (the gallery).</summary>
	public virtual List<BagHeroes> getAllCard()
	{
		return DB.GetInstance().GetAllCards().ConvertAll(x => new BagHeroes(x));
	}

	/// <summary>The equipments of the bag that pass the filter (a bit for each UIDefine.ListFilter, 0: none; of them
	/// EQUIPMENT keeps the equipments a hero wears), sorted by this order.</summary>
	public virtual List<EquipmentsServerData> GetEquipmentList(UIDefine.ListOrder theOrder, int theFilter)
	{
		// The list is copied so that sorting does not reorder the stored one.
		List<EquipBagSyncData> list = new List<EquipBagSyncData>(GetEquipmentList());
		list.Sort((x, y) => CompareByOrder(theOrder, EquipOrderValue(x, theOrder), EquipOrderValue(y, theOrder), x.equipBagID, y.equipBagID));
		// EQUIPMENT is a one-bit group. Set, it keeps only equipped items (index 0), and
		// unequipped ones (-1) fail. Clear, it keeps all.
		return list.ConvertAll(x => (EquipmentsServerData)x).FindAll(x => FilterGroupMatch(theFilter, x.isEquipped ? 0 : -1, UIDefine.ListFilter.EQUIPMENT));
	}

	//whether a value passes a group of filter bits (listed in the order of the value's enum): no bit or every bit of the group set, or the bit at the value's place
	static bool FilterGroupMatch(int theFilter, int indexInGroup, params UIDefine.ListFilter[] group)
	{
		int setCount = 0;
		foreach (UIDefine.ListFilter filter in group)
		{
			if ((theFilter & (1 << (int)filter)) != 0)
			{
				setCount++;
			}
		}
		// Group.Length > 1 keeps a one-bit group working as a real filter, since "all set" would
		// otherwise pass everything.
		if (setCount == 0 || (setCount == group.Length && group.Length > 1))
		{
			return true;
		}
		// Example: WATER and FIRE set, and a hero of index 2 (WOOD) fails. An index outside the
		// group fails whenever any of its bits is set.
		return indexInGroup >= 0 && indexInGroup < group.Length && (theFilter & (1 << (int)group[indexInGroup])) != 0;
	}

	/// <summary>Every equipment of the catalogue at its first level (the gallery); hadEquip: the player has owned it.</summary>
	public virtual List<EquipmentsServerData> getAllEquipment()
	{
		List<int> history = DB.GetInstance().GetUserEquipmentHistory();
		List<EquipmentsServerData> result = new List<EquipmentsServerData>();
		foreach (EquipBagSyncData equipment in DB.GetInstance().GetList<EquipBagSyncData>("equipment"))
		{
			// One entry per equipment id even when the table has several rows of it.
			if (!result.Exists(x => x.equipmentID == equipment.equipmentID))
			{
				EquipmentsServerData data = GetEquipByID(equipment.equipmentID);
				data.hadEquip = history.Contains(equipment.equipmentID);
				result.Add(data);
			}
		}
		return result;
	}

	//a list sorted by an order: the larger value first (the number and the time got, the smaller first), then by bag id
	static int CompareByOrder(UIDefine.ListOrder theOrder, int x, int y, int xBagID, int yBagID)
	{
		// NUM and NO sort ascending and the others descending. Ties go to the lower bag id, so the
		// result does not depend on the unstable List.Sort. Example: RARE with 5 and 3 puts 5
		// first.
		int result = (theOrder == UIDefine.ListOrder.NUM || theOrder == UIDefine.ListOrder.NO) ? x.CompareTo(y) : y.CompareTo(x);
		return result != 0 ? result : xBagID.CompareTo(yBagID);
	}

	static int HeroOrderValue(BagHeroes hero, UIDefine.ListOrder theOrder)
	{
		switch (theOrder)
		{
			case UIDefine.ListOrder.FAV: return hero.favourite ? 1 : 0;
			case UIDefine.ListOrder.RARE: return hero.rarity;
			case UIDefine.ListOrder.COST: return hero.cost;
			case UIDefine.ListOrder.HP: return hero.hp;
			case UIDefine.ListOrder.ATK: return hero.atk;
			case UIDefine.ListOrder.DEF: return hero.def;
			case UIDefine.ListOrder.RCV: return hero.rcv;
			case UIDefine.ListOrder.SIZE: return (int)hero.size;
			case UIDefine.ListOrder.LEVEL: return hero.level;
			case UIDefine.ListOrder.LATEST: return hero.bagID;
			case UIDefine.ListOrder.NUM: return hero.cardNo;
			case UIDefine.ListOrder.RACE: return (int)hero.race;
			case UIDefine.ListOrder.AOE_TYPE: return (int)hero.aoeType;
			case UIDefine.ListOrder.FEED_EXP: return hero.feedExp;
			case UIDefine.ListOrder.SELL_COIN: return hero.sellPrice;
			case UIDefine.ListOrder.ELEMENT: return (int)hero.element;
			case UIDefine.ListOrder.SKILL_LEVEL: return hero.skillLevel;
		}
		// Orders without a case sort by bag id, i.e. as LATEST.
		return hero.bagID;
	}

	static int EquipOrderValue(EquipBagSyncData equipment, UIDefine.ListOrder theOrder)
	{
		switch (theOrder)
		{
			case UIDefine.ListOrder.FAV: return equipment.favourite ? 1 : 0;
			case UIDefine.ListOrder.RARE: return equipment.rarity;
			case UIDefine.ListOrder.HP: return equipment.hp;
			case UIDefine.ListOrder.ATK: return equipment.atk;
			case UIDefine.ListOrder.DEF: return equipment.def;
			case UIDefine.ListOrder.RCV: return equipment.rcv;
			case UIDefine.ListOrder.LEVEL: return equipment.level;
			case UIDefine.ListOrder.LATEST: return equipment.equipBagID;
			case UIDefine.ListOrder.NUM: return equipment.equipmentID;
			case UIDefine.ListOrder.SELL_COIN: return equipment.sellPrice;
		}
		// Orders that equipment lacks (COST, SIZE, RACE...) fall back to the bag id.
		return equipment.equipBagID;
	}

	/// <summary>The heroes that came into the bag since the hero list was last looked at.</summary>
	public virtual List<int> GetNewHerosBagIdList()
	{
		// A hero counts as new when its bag id is above the stored mark. The default 0 makes every
		// hero new on a fresh device.
		int lastBagID = PlayerPrefs.GetInt("LastSeenHeroBagID", 0);
		return GetHeroesList().FindAll(x => x.bagID > lastBagID).ConvertAll(x => x.bagID);
	}

	public virtual void ClearNumberOfNewHeroes()
	{
		foreach (BagHeroes hero in GetHeroesList())
		{
			// The key is read on each pass, so it ends at the highest bag id and never goes down.
			if (hero.bagID > PlayerPrefs.GetInt("LastSeenHeroBagID", 0))
				PlayerPrefs.SetInt("LastSeenHeroBagID", hero.bagID);
		}
		PlayerPrefs.Save();
	}

	/// <summary>The equipments that came into the bag since the equipment list was last looked at.</summary>
	public virtual List<int> GetNewEquipmentBagIdList()
	{
		int lastBagID = PlayerPrefs.GetInt("LastSeenEquipBagID", 0);
		return GetEquipmentList().FindAll(x => x.equipBagID > lastBagID).ConvertAll(x => x.equipBagID);
	}

	public virtual void ClearNumberOfNewEquips()
	{
		foreach (EquipBagSyncData equipment in GetEquipmentList())
		{
			if (equipment.equipBagID > PlayerPrefs.GetInt("LastSeenEquipBagID", 0))
				PlayerPrefs.SetInt("LastSeenEquipBagID", equipment.equipBagID);
		}
		PlayerPrefs.Save();
	}

	/// <summary>What a hero of the bag needs to evolve, and which of the material heroes the bag holds (null: it does not evolve).</summary>
	public virtual EvolutionRequirementData GetEvo(int bagID)
	{
		BagHeroes hero = GetHeroById(bagID);
		CardEvolutionSyncData evolution = hero != null ? DB.GetInstance().GetAllEvolutions().Find(x => x.cardID == hero.cardID) : null;
		if (evolution == null)
		{
			return null;
		}

		EvolutionRequirementData data = new EvolutionRequirementData();
		data.targetHero = GetHeroCard(evolution.targetCardID);
		data.requiredMoney = evolution.requireMoney;
		data.requireHeroes = new List<BagHeroes>();
		data.inBagHeroes = new List<BagHeroes>();
		// A null requirement list counts as no requirements.
		foreach (int cardID in evolution.requireCardIDs ?? new List<int>())
		{
			data.requireHeroes.Add(GetHeroCard(cardID));
			// Heroes in a team, favourites, locked heroes, the evolving hero itself and heroes
			// already picked are never offered. A card required twice needs two different heroes,
			// and with one spare only one is listed.
			BagHeroes material = GetHeroesList().Find(x => x.cardID == cardID && x.bagID != bagID && !x.hasTeam && !x.favourite && !x.@lock
			                                               && !data.inBagHeroes.Exists(y => y.bagID == x.bagID));
			if (material != null)
			{
				data.inBagHeroes.Add(material);
			}
		}
		return data;
	}

	/// <summary>The level and experience a hero of the bag would reach if fed this much experience.</summary>
	public virtual PowerUpPreviewResult PowerUpPreview(int bagID, int exp)
	{
		BagHeroes hero = GetHeroById(bagID);
		PowerUpPreviewResult result = new PowerUpPreviewResult();
		result.targetLevel = hero.level;
		result.targetFeedExp = hero.exp + exp;
		// heroExp is compared with the summed experience, so it is the total needed to reach a
		// level. Example: level 3 with 250 exp, level 4 at 300 and level 5 at 450; feeding 100
		// gives 350, which is level 4. Levels never pass maxLevel.
		while (result.targetLevel < hero.maxLevel && result.targetFeedExp >= DB.GetInstance().heroExp(hero.cardID, result.targetLevel + 1))
		{
			result.targetLevel++;
		}
		result.targetBaseExp = DB.GetInstance().heroExp(hero.cardID, result.targetLevel);
		result.targetNextExp = DB.GetInstance().heroExp(hero.cardID, result.targetLevel + 1);
		return result;
	}

	/// <summary>A reward with its parameters (the level of a hero or an equipment).</summary>
	public virtual RewardServerData GetReward(int rewardID)
	{
		RewardSyncData reward = GetRewardSyncData(rewardID);
		if (reward == null)
		{
			return null;
		}
		RewardServerData data = new RewardServerData();
		data.rewardID = reward.rewardID;
		data.reward = reward.type;
		data.value = reward.value;
		// Only "level" is read from the JSON param. An empty param gives none.
		Dictionary<string, object> param = string.IsNullOrEmpty(reward.param) ? null : MiniJSON.Json.Deserialize(reward.param) as Dictionary<string, object>;
		if (param != null && param.ContainsKey("level"))
		{
			data.param.level = Common.getIntByKey(param, "level");
		}
		return data;
	}

	public virtual List<GiftData> GetGiftList()
	{
		return DB.GetInstance().getGifts();
	}

	/// <summary>The achievements done (isFinished: those not collected first) or still to do.</summary>
	public virtual List<AchievementPopupData> GetAchievement(bool isFinished)
	{
		List<AchievementPopupData> list = DB.GetInstance().GetAllAchievements().FindAll(x => x.completed == isFinished);
		// false sorts before true, so uncollected achievements come first.
		list.Sort((x, y) => x.collected.CompareTo(y.collected));
		return list;
	}

	/// <summary>The items of the shop of this type.</summary>
	public virtual List<ShopItemData> GetShopItems(ShopData.ShopType type)
	{
		ShopData shop = GetShopByType(type);
		return shop != null ? shop.itemList : new List<ShopItemData>();
	}

	/// <summary>Downloads the profile pictures of these heroes that are not on the device yet, then calls back. True: a
	/// download goes on after this call (the callers show the loading sign until the callback); false: all were there and
	/// the callback has already run.</summary>
	public virtual bool DownloadCharacterProfile(List<int> cardNoList, AssetBundleController.AssetBundleCallback callback)
	{
		bool isDone = false;
		DLC.Controller.AddAsset(cardNoList.ConvertAll<DLC.Asset>(x => new DLC.HeroAsset(x, UIHeroData.AssetType.PROFILE)));
		// If the download ends at once, the callback sets isDone before the return and false comes
		// back. Otherwise the callback runs later and true comes back.
		DLC.Controller.StartDownload((assets) =>
		{
			isDone = true;
			callback(true);
		});
		return !isDone;
	}

	/// <summary>Powers up an equipment of the bag with these ones (answered as the list form is).</summary>
	public virtual void EquipmentProgression(int equipBagID, List<int> consumeEquipBagIDs)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> upgrade = new Dictionary<string, object>();
		upgrade["equipBagID"] = equipBagID;
		// Each consumed item is sent as {equipBagID: id}, in one upgrade wrapped in upgradeList.
		// keepForRetry is false, so it is never retried.
		upgrade["list"] = consumeEquipBagIDs.ConvertAll<object>(x => new Dictionary<string, object> { { "equipBagID", x } });
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "upgrade";
		data["upgradeList"] = new List<object> { upgrade };
		SendRequest("equip", data, ServerRequest.Create(EquipmentProgressionHandler), true, false);
	}

	/// <summary>Saves the teams: each team's id, its heroes' bag ids and the equipment bag ids each hero wears.</summary>
	public virtual void SetTeam(List<Team> teams)
	{
		// Positions line up with team.heroes. An empty slot sends hero 0 and an empty equips list,
		// and null equips are dropped.
		SetTeam(teams.ConvertAll<object>(team => new Dictionary<string, object>
		{
			{ "teamID", team.teamId },
			{ "heroes", team.heroes.ConvertAll<object>(x => x != null ? x.bagID : 0) },
			{ "equips", team.heroes.ConvertAll<object>(x => x != null && x.equips != null ? x.equips.FindAll(e => e != null).ConvertAll<object>(e => (int)e.equipBagID) : new List<object>()) }
		}));
	}

	public virtual void SetFavourite(List<int> favBagIds)
	{
		SendOldPageRequest("hero", "favourite", "list", favBagIds, ServerEvent.SET_FAV, null);
	}

	public virtual void SetEquipFavourite(List<int> favBagIds)
	{
		SendOldPageRequest("equip", "favourite", "list", favBagIds, ServerEvent.SET_FAV, null);
	}

	/// <summary>Sells these equipments; the event's result holds the coins got ("moneyGain").</summary>
	public virtual void SellEquipment(List<EquipmentsServerData> equipments)
	{
		List<int> equipBagIDs = equipments.ConvertAll(x => (int)x.equipBagID);
		SendOldPageRequest("equip", "sell", "list", equipBagIDs, ServerEvent.SELL_EQUIPMENT, r =>
		{
			Hashtable result = new Hashtable();
			result["moneyGain"] = r.moneyGain;
			return result;
		});
	}

	public virtual void GetGift(int giftID)
	{
		SendOldPageRequest("gift", "get", "giftID", giftID, ServerEvent.GET_GIFT, r => new MatchResultReturnServerData(r));
	}

	public virtual void GetAllGift()
	{
		SendOldPageRequest("gift", "getAll", null, null, ServerEvent.GET_GIFT, r => new MatchResultReturnServerData(r));
	}

	public virtual void GetShops()
	{
		SendOldPageRequest("shop", "sync", null, null, ServerEvent.SYNC_SHOP, null);
	}

	public virtual void RefreshShopItem(int shopID)
	{
		SendOldPageRequest("shop", "refresh", "shopID", shopID, ServerEvent.SHOP_REFRESH, null);
	}

	/// <summary>Syncs the purchase packages; the event's result is the list of them.</summary>
	public virtual void GetIAPList()
	{
		SendOldPageRequest("iap", "list", null, null, ServerEvent.IAP_LIST, r => GetLocalIAPList());
	}

	public virtual void OpenMysteryBag()
	{
		SendOldPageRequest("shop", "mysteryBag", null, null, ServerEvent.MYSTERY_BAG, r => new MatchResultReturnServerData(r));
	}

	/// <summary>Trades for an exchange, giving these heroes and equipments (by bag ID); answered as ServerEvent.EXCHANGE.</summary>
	public virtual void Exchange(int exchangeID, List<int> heroBagIDs, List<int> equipBagIDs)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "exchange";
		data["exchangeID"] = exchangeID;
		data["heroes"] = heroBagIDs;
		data["equips"] = equipBagIDs;
		// Two lists are sent, which SendOldPageRequest's single key cannot carry.
		SendRequest("shop", data, ServerRequest.Create(r => EventRequestHandler(r, ServerEvent.EXCHANGE, null)));
	}

	//sends {action, key: value} to the endpoint; the answer is dispatched as the event, with getResult's result
	void SendOldPageRequest(string endpoint, string action, string key, object value, string eventType, Func<ServerReturnResultData, object> getResult)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = action;
		// With a null key only the action is sent.
		if (key != null)
		{
			data[key] = value;
		}
		SendRequest(endpoint, data, ServerRequest.Create(r => EventRequestHandler(r, eventType, getResult)));
	}

	void EventRequestHandler(ServerRequest request, string eventType, Func<ServerReturnResultData, object> getResult)
	{
		if (DispatchedError(request, eventType))
		{
			return;
		}
		// On success the request leaves the retry list before listeners run.
		DestroyRequest(request);
		ServerEvent evt = new ServerEvent(eventType, ServerEvent.ServerResultCode.SUCCESS);
		if (getResult != null)
		{
			// A success without a result block gives getResult an empty result.
			evt.arguments["result"] = getResult(request.jsonObj.result ?? new ServerReturnResultData());
		}
		EventManager.GetInstance().dispatchEvent(evt);
	}

	#endregion

	#region Older pages: islands, stages, friends, account

	/// <summary>A chapter with its stages, its explorer and what an explorer may find there (null: no such chapter).</summary>
	public virtual ChapterStaticInfo GetChapterStages(int chapterId)
	{
		ChapterStaticInfo chapter = GetAllChapters().Find(x => x.chapterID == chapterId);
		if (chapter != null)
		{
			chapter.stage = GetAllStages().FindAll(x => x.chapterID == chapterId);
			chapter.explorerInfo = GetExplorer(chapterId);
			chapter.explorerItems = GetAllExplorerItems().FindAll(x => x.chapterID == chapterId);
		}
		return chapter;
	}

	/// <summary>The explorer sent to a chapter (null: none).</summary>
	public virtual UIExplorerData GetExplorer(int chapterId)
	{
		// Only explorer rows with an end date count as sent.
		ChapterExplorerStaticInfo explorer = GetAllExplorers().Find(x => x.chapterID == chapterId && !string.IsNullOrEmpty(x.endDate));
		return explorer != null ? new UIExplorerData(explorer) : null;
	}

	/// <summary>Makes ready the banners of the chapters of these numbers, then calls back (false: the download screen shows itself).</summary>
	public virtual bool DownloadBanner(List<int> chapterNoList, AssetBundleController.AssetBundleCallback callback)
	{
		foreach (ChapterStaticInfo chapter in GetAllChapters())
		{
			if (chapterNoList.Contains(chapter.chapterNo) && !string.IsNullOrEmpty(chapter.banner))
			{
				AssetBundleController.GetInstance().LoadBanner(chapter.banner);
			}
		}
		AssetBundleController.GetInstance().StartDownload(false, callback);
		// Always false, whatever was queued.
		return false;
	}

	/// <summary>Binds the account to Facebook: the player signs in to Facebook, then the server binds the game to that sign-in (not signed in: the binding failed).</summary>
	public virtual void WebCallFBLinkage()
	{
		FB.Login("email", result =>
		{
			if (FB.IsLoggedIn && string.IsNullOrEmpty(result.Error))
			{
				FBAccountLinkage(FB.AccessToken);
			}
			else
			{
				LinkageFailed();
			}
		});
	}

	/// <summary>Binds the account to Google: the player signs in to Google, then the server binds the game to that sign-in (not signed in: the binding failed, told as the Facebook one is).</summary>
	public virtual void WebCallGoogleLinkage()
	{
		Social.localUser.Authenticate(success =>
		{
			if (success)
			{
				GoogleAccountLinkage(Social.localUser.id);
			}
			else
			{
				LinkageFailed();
			}
		});
	}

	void LinkageFailed()
	{
		ServerEvent opEvent = new ServerEvent(ServerEvent.FB_LINKAGE, ServerEvent.ServerResultCode.ERROR);
		// Both the Facebook and the Google failures are told as FB_LINKAGE with error 3001.
		opEvent.error = ErrorHandler.ErrorHandling(3001);
		EventManager.GetInstance().dispatchEvent(opEvent);
	}

	/// <summary>The account the game is bound to: a guest's unless the server has synced one.</summary>
	public virtual UserAccountData GetUserAccount()
	{
		// The first non-guest account wins. Otherwise a guest account is made from the user id as
		// a string.
		UserAccountData account = DB.GetInstance().GetList<UserAccountData>("userAccount").Find(x => x.type != UserAccountData.UserAccountType.GUEST);
		return account ?? new UserAccountData { type = UserAccountData.UserAccountType.GUEST, accountID = GlobalData.GetInstance().playerProfile.userId + string.Empty };
	}

	/// <summary>The titles the player holds.</summary>
	public virtual List<TitleData> GetTitleList()
	{
		return DB.GetInstance().GetList<TitleData>("userTitle");
	}

	/// <summary>Renames the player (and sets the title shown with the nickname); the profile takes the new name.</summary>
	public virtual void Rename(string name, int titleID)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "rename";
		data["name"] = name;
		data["titleID"] = titleID;
		SendRequest("acc", data, ServerRequest.Create(r =>
		{
			// The profile takes the name only on success, and before the event, so listeners see
			// the new name.
			if (r.jsonObj != null && (r.jsonObj.error == null || r.jsonObj.error.code == 0))
			{
				GlobalData.GetInstance().playerProfile.username = name;
			}
			EventRequestHandler(r, ServerEvent.RENAME, null);
		}));
	}

	/// <summary>Sets the coin base the player's heroes stand on in battle; the profile takes it.</summary>
	public virtual void ChangeBase(int baseID)
	{
		UIController.getInstance().showLoading();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "base";
		data["baseID"] = baseID;
		SendRequest("acc", data, ServerRequest.Create(r =>
		{
			if (r.jsonObj != null && (r.jsonObj.error == null || r.jsonObj.error.code == 0))
			{
				GlobalData.GetInstance().playerProfile.ingameBase = baseID;
			}
			EventRequestHandler(r, ServerEvent.CHANGE_BASE, null);
		}));
	}

	/// <summary>Redeems a bonus code; the event's result holds what it gives.</summary>
	public virtual void Redeem(string code)
	{
		SendOldPageRequest("acc", "redeem", "code", code, ServerEvent.REDEEM, r => new MatchResultReturnServerData(r));
	}

	/// <summary>Asks the server for the whole list of downloadable content (synced into the DB).</summary>
	public virtual void DownloadAll()
	{
		SendOldPageRequest("dlc", "all", null, null, ServerEvent.DOWNLOAD_ALL, null);
	}

	/// <summary>Syncs the partners a stage may be played with: the friends, and the other players too when includeForeigners.</summary>
	public virtual void SyncFriends(bool includeForeigners)
	{
		SendOldPageRequest("friend", "sync", "all", includeForeigners, ServerEvent.FRIEND_SYNC, null);
	}

	/// <summary>Sends an error log of the game (escaped) to the server.</summary>
	public virtual void Logger(string logMessage)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["action"] = "log";
		data["log"] = logMessage;
		// There is no handler. keepForRetry is false, so a failed log is never retried.
		SendRequest("acc", data, ServerRequest.Create(null, "log"), true, false);
	}

	/// <summary>The rewards a stage may drop.</summary>
	public virtual List<StageDropData> GetDropItemlistByStage(int stageId)
	{
		return DB.GetInstance().GetList<StageDropData>("stageDrop").FindAll(x => x.stageID == stageId);
	}

	/// <summary>An item of the shops by its id (null: none).</summary>
	public virtual ShopItemData GetShopItem(int shopItemId)
	{
		return GetShopItems().Find(x => x.shopItemID == shopItemId);
	}

	/// <summary>Makes ready the story scripts of these names, then calls back.</summary>
	public virtual void DownloadStoryChapter(List<string> storyNames, AssetBundleController.AssetBundleCallback callback)
	{
		DLC.Controller.AddAsset(storyNames.ConvertAll<DLC.Asset>(x => new DLC.JsonAsset(x)));
		DLC.Controller.StartDownload((List<DLC.Asset> assets) => callback(true), DLC.DownloadType.SHORT_DOWNLOAD);
	}

	#endregion

	#region Request

	/// <summary>
	/// Posts the body as JSON to serverAddress/endpoint; the answer is read into request.jsonObj, its sync block
	/// goes into the local store, and the request's handler is called.
	/// </summary>
	public void SendRequest(string endpoint, Dictionary<string, object> body, ServerRequest request, bool hideLoading = true, bool keepForRetry = true)
	{
		request.endpoint = endpoint;
		request.body = body;
		request.hideLoading = hideLoading;
		request.keepForRetry = keepForRetry;
		// A request that is retried is kept only once in the list.
		if (!mRequests.Contains(request))
		{
			mRequests.Add(request);
		}
		StartCoroutine(Post(request));
	}

	/// <summary>The event as an error when the server gave no answer (1005) or an error (its code and message); true if so.</summary>
	bool DispatchedError(ServerRequest request, string eventType)
	{
		ServerReturnData r = request.jsonObj;
		// No error block, or an error code of 0, counts as success.
		if (r != null && (r.error == null || r.error.code == 0))
		{
			return false;
		}
		ServerEvent opEvent = new ServerEvent(eventType, ServerEvent.ServerResultCode.ERROR);
		// No answer at all gives 1005. Otherwise the server's code and message are used, and the
		// request is attached for Retry or DestroyRequest(e).
		opEvent.error = ErrorHandler.ErrorHandling(r == null ? 1005 : r.error.code);
		if (r != null)
		{
			opEvent.error.message = r.error.message;
			opEvent.request = request;
		}
		EventManager.GetInstance().dispatchEvent(opEvent);
		return true;
	}

	IEnumerator Post(ServerRequest request)
	{
		// The body is copied so the token never enters the stored body. A retry picks up whatever
		// token is current.
		Dictionary<string, object> json = new Dictionary<string, object>(request.body);
		if (!string.IsNullOrEmpty(mToken))
		{
			json["token"] = mToken;
		}

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/json";
		WWW www = new WWW(serverAddress + "/" + request.endpoint, Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(json)), headers);
		yield return www;

		// Cleared so a retry does not keep the previous answer. An unreadable answer leaves it
		// null, which the handlers report as 1005.
		request.jsonObj = null;
		request.text = www.text;
		if (string.IsNullOrEmpty(www.error))
		{
			try
			{
				request.jsonObj = JsonUtility.FromJson<ServerReturnData>(www.text);
			}
			catch (ArgumentException ex)
			{
				Debug.LogError("Bad answer from " + request.endpoint + ": " + ex.Message);
			}
		}
		else
		{
			Debug.LogError("No answer from " + request.endpoint + ": " + www.error);
		}

		if (request.jsonObj != null && !string.IsNullOrEmpty(request.jsonObj.serverTime))
		{
			TimerController.getInstance().updateCurrentTime(request.jsonObj.serverTime);
		}

		if (request.jsonObj != null && request.jsonObj.sync != null)
		{
			// The handler below is called without waiting for this sync coroutine to finish.
			DB.GetInstance().StartCoroutine(DB.GetInstance().syncDB(request.jsonObj.sync, gameObject));
		}

		if (request.hideLoading && UIController.getInstance() != null)
		{
			UIController.getInstance().hideLoading();
		}

		// This runs before the handler, so a handler that sends a follow-up request does not find
		// this one still listed.
		if (!request.keepForRetry)
		{
			mRequests.Remove(request);
		}

		if (request.handler != null)
		{
			request.handler(request);
		}
	}

	public void DestroyRequest(ServerRequest request)
	{
		mRequests.Remove(request);
	}

	/// <summary>Forgets the request an event answered (the screen has handled its error).</summary>
	public void DestroyRequest(ServerEvent e)
	{
		if (e.request != null)
		{
			DestroyRequest(e.request);
		}
	}

	/// <summary>Sends again the last request that has not been answered well (the Retry button of the error popup).</summary>
	public void RetryRequest()
	{
		if (mRequests.Count > 0)
		{
			// Only the most recent kept request is resent, with its own endpoint, body and flags.
			ServerRequest request = mRequests[mRequests.Count - 1];
			if (UIController.getInstance() != null)
			{
				UIController.getInstance().showLoading();
			}
			SendRequest(request.endpoint, request.body, request, request.hideLoading, request.keepForRetry);
		}
	}

	public void ResetRequest()
	{
		mRequests.Clear();
	}

	#endregion
}
