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
		return PlayerPrefs.GetInt("UserId", 0) > 0 && PlayerPrefs.GetString("Secret", string.Empty) != string.Empty;
	}

	public virtual void MemberRegister(string name)
	{
		UIController.getInstance().showLoading();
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
		ServerReturnData r = request.jsonObj;
		if (r == null)
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if (r.error != null && r.error.code != 0)
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(r.error.code);
			opEvent.error.message = r.error.message;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if (r.user == null || r.user.userID == 0 || string.IsNullOrEmpty(r.user.secret))
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.LOGIN, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1002);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		PlayerPrefs.SetInt("UserId", r.user.userID);
		PlayerPrefs.SetString("UserName", r.user.name);
		PlayerPrefs.SetString("Secret", r.user.secret);
		PlayerPrefs.Save();
		DestroyRequest(request);
		MemberLogin();
	}

	public virtual void MemberLogin()
	{
		UIController.getInstance().showLoading();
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
			if (id != 0)
			{
				SA_Singleton<UM_NotificationController>.instance.CancelLocalNotification(id);
				PlayerPrefs.DeleteKey(key);
			}
			if (GlobalData.GetInstance().gameSetting.notificationEnable > 0)
			{
				id = SA_Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titles[i], contents[i], days[i] * 24 * 60 * 60);
				PlayerPrefs.SetInt(key, id);
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>Loads the game's texts, as the server synced them, into StringDefine (isForce: even when loaded already).</summary>
	public void SetupText(bool isForce)
	{
		if (!isForce && StringDefine.jsObj != null)
		{
			return;
		}

		mLanguageList = new List<string>();
		foreach (ConfigSyncData config in DB.GetInstance().getConfig("languages"))
		{
			mLanguageList.AddRange(config.value.Split(','));
		}

		Dictionary<string, object> texts = new Dictionary<string, object>();
		foreach (ConfigSyncData text in DB.GetInstance().GetList<ConfigSyncData>("text"))
		{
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
		profile.nextExp = UserLevelupPreview(user.level + 1);
		profile.coin = user.money;
		profile.diamond = user.diamond;
		profile.friendPoint = user.friendPoint;
		profile.currentStamina = user.stamina;
		profile.maxStamina = user.maxStamina;
		profile.heroSlot = user.heroSlot;
		profile.equipSlot = user.equipSlot;
		profile.friendSlot = user.friendSlot;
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
	public virtual BagHeroes GetHeroCard(int cardID, int level)
	{
		BagHeroes card = DB.GetInstance().GetAllCards().Find(x => x.cardID == cardID);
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
		ServerReturnData r = request.jsonObj;
		if (r == null)
		{
			ServerEvent opEvent = new ServerEvent(eventType, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if (r.error != null && r.error.code != 0)
		{
			ServerEvent opEvent = new ServerEvent(eventType, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(r.error.code);
			opEvent.error.message = r.error.message;
			opEvent.request = request;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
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
		ServerReturnData r = request.jsonObj;
		if (r == null)
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.IAP, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if (r.error != null && r.error.code != 0)
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.IAP, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(r.error.code);
			opEvent.error.message = r.error.message;
			opEvent.request = request;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if (r.result != null)
		{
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

	#endregion

	#region Red dots

	/// <summary>Counts what is new for the menus' red dots (gifts, friend requests and messages, achievements to collect) and tells them.</summary>
	public IEnumerator SetupRedDot()
	{
		if (Game.runtimeData == null)
		{
			yield break;
		}

		RuntimeDB db = Game.runtimeData.db;
		DispatchRedDot(SyncEvent.SYNC_RED_DOT_MAIL, db.giftTable.dataList.Count);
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
		ServerReturnData r = request.jsonObj;
		if (r == null)
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.START_GAME, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(1005);
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
		if (r.error != null && r.error.code != 0)
		{
			ServerEvent opEvent = new ServerEvent(ServerEvent.START_GAME, ServerEvent.ServerResultCode.ERROR);
			opEvent.error = ErrorHandler.ErrorHandling(r.error.code);
			opEvent.error.message = r.error.message;
			EventManager.GetInstance().dispatchEvent(opEvent);
			return;
		}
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
		if (!mRequests.Contains(request))
		{
			mRequests.Add(request);
		}
		StartCoroutine(Post(request));
	}

	IEnumerator Post(ServerRequest request)
	{
		Dictionary<string, object> json = new Dictionary<string, object>(request.body);
		if (!string.IsNullOrEmpty(mToken))
		{
			json["token"] = mToken;
		}

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "application/json";
		WWW www = new WWW(serverAddress + "/" + request.endpoint, Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(json)), headers);
		yield return www;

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

		if (request.jsonObj != null && request.jsonObj.sync != null)
		{
			DB.GetInstance().StartCoroutine(DB.GetInstance().syncDB(request.jsonObj.sync, gameObject));
		}

		if (request.hideLoading && UIController.getInstance() != null)
		{
			UIController.getInstance().hideLoading();
		}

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
