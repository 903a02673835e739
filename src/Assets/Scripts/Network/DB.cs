using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The local store of the player's data: the tables the server syncs, kept by table name, and the lookups
/// the game makes in them.
/// </summary>
public class DB : MonoBehaviour
{
	private static DB mInstance = null;

	private Dictionary<string, SyncActionData> mTables = new Dictionary<string, SyncActionData>();

	public static DB GetInstance()
	{
		if (mInstance == null)
		{
			DB db = FindObjectOfType<DB>();
			if (db != null)
				mInstance = db;
			else
				mInstance = new GameObject("DB").AddComponent<DB>();
		}
		return mInstance;
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	#region Sync

	/// <summary>Stores the changed tables of a sync, then updates the runtime DB if the game has one.</summary>
	public IEnumerator syncDB(SyncReturnData sync, GameObject requester)
	{
		if (sync == null)
		{
			yield break;
		}

		foreach (SyncActionData change in sync.GetChangedDB())
		{
			SyncActionData stored;
			if (change.action == "replace" || !mTables.TryGetValue(change.tableName, out stored))
			{
				stored = change.GetSyncDBUpdate(change.GetSyncDB());
				Rows(stored, "data");
			}
			Merge(stored, change);
			mTables[change.tableName] = stored;
			if (change.action == "replace")
			{
				// the runtime DB gets the rows kept here, as at the start: what it sets on them (a hero's evolution) the DB's readers see
				foreach (FieldInfo field in sync.GetType().GetFields())
				{
					if (field.GetValue(sync) == change)
					{
						field.SetValue(sync, stored);
					}
				}
			}
		}

		if (Game.runtimeData != null && Game.runtimeData.db != null)
		{
			Game.runtimeData.db.OnSyncDone(sync);
		}

		//the player's record changed (an answer's sync): the player info and the profile take it
		if (sync.user != null)
		{
			EventManager.GetInstance().dispatchEvent(new SyncEvent(SyncEvent.SYNC_USER_INFO));
		}
	}

	static IList Rows(SyncActionData table, string listName)
	{
		FieldInfo field = table.GetType().GetField(listName);
		if (field == null)
		{
			return null;
		}
		IList rows = (IList)field.GetValue(table);
		if (rows == null && listName == "data")
		{
			rows = (IList)Activator.CreateInstance(field.FieldType);
			field.SetValue(table, rows);
		}
		return rows;
	}

	static object KeyOf(object row, string key)
	{
		if (string.IsNullOrEmpty(key) || row == null || row.GetType().IsPrimitive)
		{
			return row;
		}
		FieldInfo field = row.GetType().GetField(key);
		return field != null ? field.GetValue(row) : row;
	}

	/// <summary>Applies insertData, updateData and deleteData of a change to the stored rows, by the table's key.</summary>
	static void Merge(SyncActionData stored, SyncActionData change)
	{
		IList rows = Rows(stored, "data");
		foreach (string listName in new string[] { "insertData", "updateData", "deleteData" })
		{
			IList changes = Rows(change, listName);
			if (changes == null)
			{
				continue;
			}
			foreach (object row in changes)
			{
				object key = KeyOf(row, change.key);
				for (int i = rows.Count - 1; i >= 0; i--)
				{
					if (Equals(KeyOf(rows[i], change.key), key))
					{
						rows.RemoveAt(i);
					}
				}
				if (listName != "deleteData")
				{
					rows.Add(row);
				}
			}
		}
		foreach (string listName in new string[] { "insertData", "updateData", "deleteData" })
		{
			FieldInfo field = stored.GetType().GetField(listName);
			if (field != null && stored != change)
			{
				field.SetValue(stored, null);
			}
		}
	}

	/// <summary>The rows of a stored table (empty when the table was never synced).</summary>
	public List<T> GetList<T>(string tableName)
	{
		SyncActionData table;
		if (mTables.TryGetValue(tableName, out table))
		{
			List<T> rows = Rows(table, "data") as List<T>;
			if (rows != null)
			{
				return new List<T>(rows);
			}
		}
		return new List<T>();
	}

	int myUserId
	{
		get { return PlayerPrefs.GetInt("UserId", 0); }
	}

	#endregion

	/// <summary>The MD5 of a name, in hex: the name a file is kept under on the device.</summary>
	public string getMd5Sum(string name)
	{
		using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
		{
			byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(name));
			return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
		}
	}

	/// <summary>The player's own record (null before the first sync).</summary>
	public UserSyncData getUser()
	{
		return GetList<UserSyncData>("user").Find(x => x.userID == myUserId);
	}

	#region Heroes

	public List<BagHeroes> GetAllCards()
	{
		return GetList<BagHeroes>("card");
	}

	public BagHeroes getBagByID(int bagID)
	{
		return GetList<BagHeroes>("bag").Find(x => x.bagID == bagID);
	}

	/// <summary>Whether the player has a hero of this card in the bag.</summary>
	public bool hasCard(int cardID)
	{
		return GetList<BagHeroes>("bag").Exists(x => x.cardID == cardID);
	}

	/// <summary>The total experience the hero card needs to reach this level.</summary>
	public int heroExp(int cardID, int level)
	{
		CardExpSyncData row = GetList<CardExpSyncData>("cardExp").Find(x => x.cardID == cardID && x.level == level);
		return row != null ? row.exp : 0;
	}

	public List<int> GetUserCardHistory()
	{
		return GetList<int>("userCardHistory");
	}

	public List<CardEvolutionSyncData> GetAllEvolutions()
	{
		return GetList<CardEvolutionSyncData>("evolution");
	}

	public bool hasEvolution(int bagID)
	{
		BagHeroes hero = getBagByID(bagID);
		return hero != null && GetAllEvolutions().Exists(x => x.cardID == hero.cardID);
	}

	/// <summary>The player's teams as last synced, a copy each time: a page edits its own until it saves them.</summary>
	public List<Team> getTeam()
	{
		return GetList<Team>("team").ConvertAll(x => JsonUtility.FromJson<Team>(JsonUtility.ToJson(x)));
	}

	/// <summary>The IDs of the teams the hero is in.</summary>
	public List<int> getTeamByBagId(int bagID)
	{
		List<int> teamIDs = new List<int>();
		foreach (Team team in getTeam())
		{
			if (team.heroes != null && team.heroes.Exists(x => x != null && x.bagID == bagID))
			{
				teamIDs.Add(team.teamId);
			}
		}
		return teamIDs;
	}

	public List<SkillSyncData> GetAllSkills()
	{
		return GetList<SkillSyncData>("skill");
	}

	public List<SkillUpSyncData> getHeroSkillUpTable()
	{
		return GetList<SkillUpSyncData>("skillUp");
	}

	public List<HeroSkillUpData> getHeroSkillUpRate()
	{
		return GetList<HeroSkillUpData>("userSkillUp");
	}

	public UserLevelSyncData userLevelupPreview(int level)
	{
		return GetList<UserLevelSyncData>("userLevel").Find(x => x.level == level);
	}

	#endregion

	#region Equipment

	public List<EquipBagSyncData> GetAllEquipments()
	{
		return GetList<EquipBagSyncData>("equipment");
	}

	/// <summary>The equipment bag of a user: only the player's own bag is kept here.</summary>
	public List<EquipBagSyncData> getEquipBag(int userID)
	{
		if (userID != myUserId)
		{
			return new List<EquipBagSyncData>();
		}
		return GetList<EquipBagSyncData>("equipBag");
	}

	public EquipBagSyncData getEquipLevel(int equipmentID, int level)
	{
		return GetList<EquipBagSyncData>("equipment").Find(x => x.equipmentID == equipmentID && x.level == level);
	}

	public EquipmentUpgradeSyncData getEquipmentUpgrade(int equipmentID, int level)
	{
		return GetList<EquipmentUpgradeSyncData>("equipmentUpgrade").Find(x => x.equipmentID == equipmentID && x.level == level);
	}

	public List<int> GetUserEquipmentHistory()
	{
		return GetList<int>("userEquipmentHistory");
	}

	public List<EquipmentFuseData> GetAllEquipmentFuseData()
	{
		return GetList<EquipmentFuseData>("equipmentFuse");
	}

	public List<EquipmentFuseItemsData> GetAllEquipmentFuseItemData()
	{
		return GetList<EquipmentFuseItemsData>("equipmentFuseItem");
	}

	#endregion

	#region Friends

	public List<FriendData> friendList(string order, string filter)
	{
		List<FriendData> friends = GetList<FriendData>("friend").FindAll(x => x.isFriend);
		if (!string.IsNullOrEmpty(filter))
		{
			friends = friends.FindAll(x => x.name != null && x.name.Contains(filter));
		}
		return friends;
	}

	/// <summary>Partners who are not friends.</summary>
	public List<FriendData> foreignerList()
	{
		return GetList<FriendData>("friend").FindAll(x => !x.isFriend);
	}

	public FriendData GetPartner(int userID, int teamID)
	{
		return GetList<FriendData>("friend").Find(x => x.userID == userID && (teamID == 0 || x.teamID == teamID));
	}

	public bool isThisMyFriend(int userID)
	{
		return GetList<FriendData>("friend").Exists(x => x.userID == userID && x.isFriend);
	}

	public List<FriendRequestData> friendRequestList()
	{
		return GetList<FriendRequestData>("friendRequest");
	}

	public bool isThisInvitedMe(int userID)
	{
		return friendRequestList().Exists(x => x.userID == userID && x.requestUserID == myUserId);
	}

	public bool isMeInviteThis(int userID)
	{
		return friendRequestList().Exists(x => x.userID == myUserId && x.requestUserID == userID);
	}

	/// <summary>The id of the request this player sent me (0: none).</summary>
	public int getThisInvitedMe(int userID)
	{
		FriendRequestData request = friendRequestList().Find(x => x.userID == userID && x.requestUserID == myUserId);
		return request != null ? request.friendRequestID : 0;
	}

	/// <summary>The id of the request I sent this player (0: none).</summary>
	public int getMeInviteThis(int userID)
	{
		FriendRequestData request = friendRequestList().Find(x => x.userID == myUserId && x.requestUserID == userID);
		return request != null ? request.friendRequestID : 0;
	}

	/// <summary>How many times the player has buffed this friend.</summary>
	public int GetFriendBuffCount(int userID)
	{
		FriendData friend = GetList<FriendData>("friend").Find(x => x.userID == userID);
		return friend != null ? friend.buffCount : 0;
	}

	/// <summary>How many times this friend has buffed the player.</summary>
	public int GetFriendBeBuffCount(int userID)
	{
		FriendData friend = GetList<FriendData>("friend").Find(x => x.userID == userID);
		return friend != null ? friend.beBuffCount : 0;
	}

	#endregion

	#region Stages

	public List<StageStaticInfo> getStageByType(Stage.StageType type)
	{
		return GetList<StageStaticInfo>("stage").FindAll(x => x.type == type);
	}

	public bool haveChapter(int chapterID)
	{
		return GetList<ChapterStaticInfo>("chapter").Exists(x => x.chapterID == chapterID);
	}

	public List<StageMissionSyncData> GetAllStageMissions()
	{
		return GetList<StageMissionSyncData>("stageMission");
	}

	public List<StageRankData> GetStageRanks()
	{
		return GetList<StageRankData>("stageRank");
	}

	public List<StageRankScoreData> GetStageRankScores()
	{
		return GetList<StageRankScoreData>("stageRankScore");
	}

	public List<StageRankRewardData> GetStageRankReward()
	{
		return GetList<StageRankRewardData>("stageRankReward");
	}

	public List<UserStageRankSyncData> GetUserStageRank()
	{
		return GetList<UserStageRankSyncData>("userStageRank");
	}

	public List<UserStageRankRewardSyncData> GetUserStageRankReward()
	{
		return GetList<UserStageRankRewardSyncData>("userStageRankReward");
	}

	#endregion

	#region Others

	/// <summary>The tutorials; without includeInGame, only those shown outside battles.</summary>
	public List<TutorialData> GetTutorialData(bool includeInGame = false)
	{
		return GetList<TutorialData>("tutorial").FindAll(x => includeInGame || !x.inGame);
	}

	public List<TutorialGroupData> GetTutorialGroupData()
	{
		return GetList<TutorialGroupData>("tutorialGroup");
	}

	public List<AchievementPopupData> GetAllAchievements()
	{
		return GetList<AchievementPopupData>("achievement");
	}

	/// <summary>A reward as JSON values (null when there is no such reward).</summary>
	public Dictionary<string, object> getReward(int rewardID)
	{
		RewardSyncData reward = GetList<RewardSyncData>("reward").Find(x => x.rewardID == rewardID);
		return reward == null ? null : (Dictionary<string, object>)MiniJSON.Json.Deserialize(JsonUtility.ToJson(reward));
	}

	public List<GiftData> getGifts()
	{
		return GetList<GiftData>("gift");
	}

	public List<IapRewardSyncData> GetIAPRewardList()
	{
		return GetList<IapRewardSyncData>("iapReward");
	}

	public List<DlContentSyncData> GetAllDLContent()
	{
		return GetList<DlContentSyncData>("dlContent");
	}

	/// <summary>Records content files copied onto the device (the older index: file, and its filePath in the data folder) so that the loader reads them.</summary>
	public void WriteDLC(JSONObject dlcFiles)
	{
		DownloadRecordCollection records = DLC.Controller.instance.downloadRecordCollection;
		foreach (JSONObject entry in dlcFiles.list)
		{
			DownloadRecordData record = new DownloadRecordData(entry["file"].str);
			record.diskFullpath = System.IO.Path.Combine(Application.persistentDataPath, entry["filePath"].str);
			record.type = DownloadRecordData.Type.DLC;
			records.AddRecord(record, false);
		}
		records.Save();
	}

	public List<ConfigSyncData> getConfig(string name)
	{
		return GetList<ConfigSyncData>("config").FindAll(x => x.name == name);
	}

	#endregion
}
