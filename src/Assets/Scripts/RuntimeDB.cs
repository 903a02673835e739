/*
 * Holds the game's in-memory copy of its data tables and keeps it in step with the local database
 * and the server. Init creates one table component per kind of data, fills each one from DB or
 * ServerConnection, then runs passes that rebuild derived data: stages into chapters, chapters
 * into worlds, items into shops, and rewards into IAP packages. Later, OnSyncDone sends each
 * changed table from a sync result through TableUpdated and reruns the world, shop and IAP passes.
 * Those passes share pending-ID lists kept on the stage, chapter, shop-item and IAP tables, which
 * they read and then reset, so chapters must be processed before worlds.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Table fields stay null until Init runs, so rankingData, OnSyncDone and every pass that reads a
/// table would fail with a null reference if called before Init.
/// </summary>
public class RuntimeDB : iMono
{
    //Tables
    public RuntimeAchievementTable achievementTable;
    /// <summary>
    /// Each table is a component that Init creates on its own child object. Syncs change these
    /// tables in place and never assign new objects to the fields, so other code can keep
    /// references to them across syncs.
    /// </summary>
    public RuntimeAnnouncementTable announcementTable;
    public RuntimeGiftTable giftTable;
    public RuntimeHeroData heroBagTable;
    public RuntimeEquipmentBagTable equipmentBagTable;
    public RuntimeCardTable cardTable;
    public RuntimeUserCardHistoryTable cardHistoryTable;
    public RuntimeEquipmentTable equipmentTable;
    public RuntimeUserEquipmentHistoryTable equipmentHistoryTable;
    public RuntimeEquipmentFuseTable equipmentFuseTable;
    public RuntimeEvolutionData evolutionTable;
    public RuntimeWorldTable worldTable;
    public RuntimeChapterTable chapterTable;
    public RuntimeStageTable stageTable;
    public RuntimeCoinTable coinTable;
    /// <summary>
    /// A second instance of the same table type as coinTable. coinTable is filled from
    /// GetAllBaseList and the "base" sync, while this one is filled from GetBaseList and the
    /// "userBase" sync, so swapping the two would still compile.
    /// </summary>
    public RuntimeCoinTable userCoinTable;
    public RuntimeUserLoginRewardTable userLoginRewardTable;
    public RuntimeShopTable shopTable;
    public RuntimeShopItemTable shopItemTable;
    public RuntimeExplorerTable explorerTable;
    public RuntimeExplorerItemTable explorerItemTable;
    public RuntimeRewardTable rewardTable;
    public RuntimeStageRankTable stageRankTable;
    public RuntimeStageRankScoreTable stageRankScoreTable;
    public RuntimeStageRankRewardTable stageRankRewardTable;
    public RuntimeStageMissionTable stageMissionTable;
    public RuntimeUserStageRankTable userStageRankTable;
    public RuntimeUserStageRankRewardTable userStageRankRewardTable;
    public RuntimeTutorialDataTable tutorialDataTable;
    public RuntimeTutorialGroupDataTable tutorialGroupDataTable;
    public RuntimeUIDialogueTable uiDialogueTable;
    public RuntimeFriendMessageTable friendMessageTable;
    public RuntimeFriendRequestTable friendRequestTable;
    public RuntimeIapTable iapTable;
    public RuntimeUIIAPThirdPartyTable iapThirdPartyTable;
    public RuntimeFriendTable friendTable;
    public RuntimeSkillTable skillTable;
    public RuntimeSkillUpTable skillUpTable;
    public RuntimeSkillUpRecordTable skillUpRecordTable;
    public RuntimeDlcTable dlcTable;

    /// <summary>
    /// Each main story entry pairs a normal chapter with its hard-mode chapter. When UpdateTheWorld
    /// rebuilds, it assigns new lists to both fields rather than clearing them, so a list reference
    /// kept from before a rebuild still holds the old contents.
    /// </summary>
    public List<UIMainStoryData> mainStorys = new List<UIMainStoryData>();
    public List<UIWorldData> sideStorys = new List<UIWorldData>();

    /// <summary>
    /// UpdateTheWorld picks these world references out of worldTable by world type. Each stays null
    /// when no world of that type is present, and only this class can set them.
    /// </summary>
    public UIWorldData normalWorld { get; private set; }
    public UIWorldData hardWorld { get; private set; }
    public UIWorldData specialWorld { get; private set; }
    public UIWorldData mazeWorld { get; private set; }
    public UIWorldData limitedWorld { get; private set; }
    public UIWorldData huntingWorld { get; private set; }
    public UIWorldData tutorialWorld { get; private set; }
    public UIWorldData rankingWorld { get; private set; }
    public UIWorldData gameWorld { get; private set; }

    /// <summary>
    /// Returns the first row of stageRankTable, or null when that table is empty, so callers must
    /// handle null whenever no stage ranks are loaded.
    /// </summary>
    public StageRankData rankingData
    {
        get
        {
            if (stageRankTable.isNotEmpty)
            {
                return stageRankTable.dataList[0];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Creates a table component on a new GameObject named after the table type and parented under
    /// this object. Creating the same type twice, as coinTable and userCoinTable do, gives two
    /// child objects with the same name.
    /// </summary>
    T CreateTable<T>() where T : iMono
    {
        return iMono.CreateGameObject<T>("" + typeof(T).Name, transform);
    }

    /// <summary>
    /// Reads the DLC controller singleton's collection on each access; nothing is stored on this
    /// object.
    /// </summary>
    public DownloadRecordCollection downloadRecordCollection => DLC.Controller.instance.downloadRecordCollection;

    static Dictionary<string, int> clg = null;

    /// <summary>
    /// Creates every table, fills each with a full data set, then runs the post-processing passes.
    /// All tables exist before any load starts. The passes run only after all loads because
    /// UpdateTheWorld needs stages, chapters and worlds, UpdateShopData needs shops and shop items,
    /// and UpdateIAPData needs both IAP packages and rewards.
    /// </summary>
    public void Init()
    {
        // Makes sure the RuntimeDB listener exists before any table is created or filled.
        RuntimeDBListener.InitIfNotExists();

        //Table initiate
        achievementTable = CreateTable<RuntimeAchievementTable>();
        announcementTable = CreateTable<RuntimeAnnouncementTable>();
        giftTable = CreateTable<RuntimeGiftTable>();
        heroBagTable = CreateTable<RuntimeHeroData>();
        equipmentBagTable = CreateTable<RuntimeEquipmentBagTable>();
        cardTable = CreateTable<RuntimeCardTable>();
        cardHistoryTable = CreateTable<RuntimeUserCardHistoryTable>();
        equipmentTable = CreateTable<RuntimeEquipmentTable>();
        equipmentHistoryTable = CreateTable<RuntimeUserEquipmentHistoryTable>();
        equipmentFuseTable = CreateTable<RuntimeEquipmentFuseTable>();
        evolutionTable = CreateTable<RuntimeEvolutionData>();
        worldTable = CreateTable<RuntimeWorldTable>();
        chapterTable = CreateTable<RuntimeChapterTable>();
        stageTable = CreateTable<RuntimeStageTable>();
        coinTable = CreateTable<RuntimeCoinTable>();
        userCoinTable = CreateTable<RuntimeCoinTable>();
        userLoginRewardTable = CreateTable<RuntimeUserLoginRewardTable>();
        shopTable = CreateTable<RuntimeShopTable>();
        shopItemTable = CreateTable<RuntimeShopItemTable>();
        explorerTable = CreateTable<RuntimeExplorerTable>();
        explorerItemTable = CreateTable<RuntimeExplorerItemTable>();
        rewardTable = CreateTable<RuntimeRewardTable>();
        stageRankTable = CreateTable<RuntimeStageRankTable>();
        stageRankScoreTable = CreateTable<RuntimeStageRankScoreTable>();
        stageRankRewardTable = CreateTable<RuntimeStageRankRewardTable>();
        stageMissionTable = CreateTable<RuntimeStageMissionTable>();
        userStageRankTable = CreateTable<RuntimeUserStageRankTable>();
        userStageRankRewardTable = CreateTable<RuntimeUserStageRankRewardTable>();
        tutorialDataTable = CreateTable<RuntimeTutorialDataTable>();
        tutorialGroupDataTable = CreateTable<RuntimeTutorialGroupDataTable>();
        uiDialogueTable = CreateTable<RuntimeUIDialogueTable>();
        friendMessageTable = CreateTable<RuntimeFriendMessageTable>();
        friendRequestTable = CreateTable<RuntimeFriendRequestTable>();
        iapTable = CreateTable<RuntimeIapTable>();
        iapThirdPartyTable = CreateTable<RuntimeUIIAPThirdPartyTable>();
        friendTable = CreateTable<RuntimeFriendTable>();
        skillUpTable = CreateTable<RuntimeSkillUpTable>();
        skillUpRecordTable = CreateTable<RuntimeSkillUpRecordTable>();
        skillTable = CreateTable<RuntimeSkillTable>();
        dlcTable = CreateTable<RuntimeDlcTable>();

        // TimeLog.Add and the closing TimeLog.Check with the same "BasicData" label bracket the
        // whole load phase. Each TimeLog.Check given a delegate runs one group of loads under its
        // own label.
        TimeLog.Add("BasicData");
        TimeLog.Check("GetAllCard", () =>
        {
            // DataReplace fills a table with the whole result of one query. Card and equipment
            // definitions come from the local DB.
            cardTable.DataReplace(DB.GetInstance().GetAllCards());
        });

        TimeLog.Check("GetAllEquipments", () =>
        {
            equipmentTable.DataReplace(DB.GetInstance().GetAllEquipments());
        });

        TimeLog.Check("History", () =>
        {
            cardHistoryTable.DataReplace(DB.GetInstance().GetUserCardHistory());
            equipmentHistoryTable.DataReplace(DB.GetInstance().GetUserEquipmentHistory());
        });

        TimeLog.Check("GetHeroesList", () =>
        {
            // The player's hero bag and equipment bag come from ServerConnection rather than the
            // local DB.
            heroBagTable.DataReplace(ServerConnection.GetInstance().GetHeroesList());
        });

        TimeLog.Check("GetEquipmentList", () =>
        {
            equipmentBagTable.DataReplace(ServerConnection.GetInstance().GetEquipmentList());
        });

        TimeLog.Check("GetAllEvolutions", () =>
        {
            evolutionTable.DataReplace(DB.GetInstance().GetAllEvolutions());
        });

        TimeLog.Check("GetAllWorlds", () =>
        {
            // Worlds, chapters and stages are loaded here as separate tables. Their derived data
            // is rebuilt only by UpdateTheWorld, after every load has finished.
            worldTable.DataReplace(ServerConnection.GetInstance().GetAllWorlds());
        });

        TimeLog.Check("GetAllChapters", () =>
        {
            chapterTable.DataReplace(ServerConnection.GetInstance().GetAllChapters());
        });

        TimeLog.Check("GetAllStages", () =>
        {
            stageTable.DataReplace(ServerConnection.GetInstance().GetAllStages());
        });

        TimeLog.Check("Shop", () =>
        {
            shopTable.DataReplace(ServerConnection.GetInstance().GetAllShops());
            shopItemTable.DataReplace(ServerConnection.GetInstance().GetShopItems());
        });

        TimeLog.Check("Ranking", () =>
        {
            // All five ranking tables load in one timed block. rankingData later reads the first
            // stage-rank row loaded here.
            stageRankTable.DataReplace(DB.GetInstance().GetStageRanks());
            stageRankScoreTable.DataReplace(DB.GetInstance().GetStageRankScores());
            stageRankRewardTable.DataReplace(DB.GetInstance().GetStageRankReward());
            userStageRankTable.DataReplace(DB.GetInstance().GetUserStageRank());
            userStageRankRewardTable.DataReplace(DB.GetInstance().GetUserStageRankReward());
        });

        TimeLog.Check("Tutorial", () =>
        {
            tutorialDataTable.DataReplace(DB.GetInstance().GetTutorialData(true));
            tutorialGroupDataTable.DataReplace(DB.GetInstance().GetTutorialGroupData());
        });

        TimeLog.Check("Social", () =>
        {
            friendTable.DataReplace(ServerConnection.GetInstance().GetFriendList());
            friendMessageTable.DataReplace(ServerConnection.GetInstance().GetMessageList());
            // Friends and messages come from ServerConnection, but friend requests come from the
            // local DB.
            friendRequestTable.DataReplace(DB.GetInstance().friendRequestList());
        });

        TimeLog.Check("Others", () =>
        {
            achievementTable.DataReplace(DB.GetInstance().GetAllAchievements());
            userLoginRewardTable.DataReplace(ServerConnection.GetInstance().GetLoginRewardList());
            rewardTable.DataReplace(ServerConnection.GetInstance().GetAllRewards());
            explorerTable.DataReplace(ServerConnection.GetInstance().GetAllExplorers());
            explorerItemTable.DataReplace(ServerConnection.GetInstance().GetAllExplorerItems());
            announcementTable.DataReplace(ServerConnection.GetInstance().GetAnnouncement(false));
            giftTable.DataReplace(DB.GetInstance().getGifts());
            coinTable.DataReplace(ServerConnection.GetInstance().GetAllBaseList());
            userCoinTable.DataReplace(ServerConnection.GetInstance().GetBaseList());
            // Dialogue data is not queried. It is parsed from JSON held in MainUIConfig, and empty
            // text gives an empty table rather than an error.
            uiDialogueTable.DataReplace(GetUIDialogueJsonData());
            iapTable.DataReplace(ServerConnection.GetInstance().GetLocalIAPList());
            stageMissionTable.DataReplace(DB.GetInstance().GetAllStageMissions());
            skillUpTable.DataReplace(DB.GetInstance().getHeroSkillUpTable());
            skillUpRecordTable.DataReplace(DB.GetInstance().getHeroSkillUpRate());
            skillTable.DataReplace(DB.GetInstance().GetAllSkills());
            dlcTable.DataReplace(DB.GetInstance().GetAllDLContent());

        });
        TimeLog.Check("BasicData");


        //Post adjust logic
        TimeLog.Add("UpdateData");
        // UpdateTheWorld relinks stages, chapters and worlds, and UpdateFuseData builds fuse
        // entries. UpdateShopData attaches items to shops, UpdateIAPData attaches rewards loaded
        // above to IAP packages, and UpdateAchievementData prepares achievement rewards. The fuse
        // and achievement passes run only here; OnSyncDone reruns only the world, shop and IAP
        // passes.
        UpdateTheWorld();
        UpdateFuseData();
        UpdateShopData();
        UpdateIAPData();
        UpdateAchievementData();
        TimeLog.Check("UpdateData");
    }

    /// <summary>
    /// Applies a sync result: each changed table entry goes through TableUpdated, then derived data
    /// is rebuilt, and a null result does nothing. If one entry throws, for example an invalid cast
    /// because its payload type does not match its table name, the error is logged with the table
    /// name, key, action and store. The loop then moves on, so one bad entry does not block the
    /// rest.
    /// </summary>
    public void OnSyncDone(SyncReturnData syncReturnData)
    {
        if (syncReturnData != null)
        {
            foreach (SyncActionData data in syncReturnData.GetChangedDB())
            {
                try
                {
                    // The call goes through Game.runtimeData.db, not through this instance, so
                    // changes land on whichever RuntimeDB that global holds.
                    Game.runtimeData.db.TableUpdated(data.tableName, data);
                }
                catch (Exception ex)
                {
                    Debug.LogError(string.Format("Runtime DB sync exception while processing {0} data ({1} | {2} | {3}).\n{4}\n{5}", data.tableName, data.key, data.action, data.store, ex.Message, ex.StackTrace));
                }
            }

            // The passes run once after all entries rather than once per entry, so the IDs queued
            // across the whole sync are processed together. Fuse and achievement data are not
            // rebuilt here.
            UpdateTheWorld();
            UpdateShopData();
            UpdateIAPData();
        }
    }

    /// <summary>
    /// Routes one sync entry to its table by table name. When the action is "replace", the table is
    /// first reset to the entry's full data list. Then insertData and updateData are applied, and
    /// deleteData is applied last, so a row that is both updated and deleted in one entry ends up
    /// deleted. Each case casts the entry to its own sync list type, which must match the name.
    /// </summary>
    void TableUpdated(string table, SyncActionData syncActionData)
    {
        // Any other action value, including null, leaves replace false, and only the insert,
        // update and delete lists are applied.
        bool replace = syncActionData.action == "replace";

        // A table name with no case is ignored without error. There is no case for equipment,
        // evolution, explorer items, announcements, tutorials, UI dialogue or skills, so those
        // tables keep their Init contents across syncs.
        switch (table)
        {
            case "achievement":
                if (replace)
                {
                    achievementTable.DataReplace(((AchievementSyncList)syncActionData).data);
                }
                achievementTable.DataUpdate(((AchievementSyncList)syncActionData).insertData);
                achievementTable.DataUpdate(((AchievementSyncList)syncActionData).updateData);
                achievementTable.DataDelete(((AchievementSyncList)syncActionData).deleteData);
                break;
            case "gift":
                if (replace)
                {
                    giftTable.DataReplace(((GiftSyncList)syncActionData).data);
                }
                giftTable.DataUpdate(((GiftSyncList)syncActionData).insertData);
                giftTable.DataUpdate(((GiftSyncList)syncActionData).updateData);
                giftTable.DataDelete(((GiftSyncList)syncActionData).deleteData);

                // Only the gift case notifies runtime data directly, and it does so after all
                // three lists are applied, so the notification sees the final gift table.
                Game.runtimeData.OnGiftDataUpdated();
                break;
            case "bag":
                if (replace)
                {
                    heroBagTable.DataReplace(((BagSyncList)syncActionData).data);
                }
                heroBagTable.DataUpdate(((BagSyncList)syncActionData).insertData);
                heroBagTable.DataUpdate(((BagSyncList)syncActionData).updateData);
                heroBagTable.DataDelete(((BagSyncList)syncActionData).deleteData);
                break;
            case "equipBag":
                if (replace)
                {
                    equipmentBagTable.DataReplace(((EquipBagSyncList)syncActionData).data);
                }
                equipmentBagTable.DataUpdate(((EquipBagSyncList)syncActionData).insertData);
                equipmentBagTable.DataUpdate(((EquipBagSyncList)syncActionData).updateData);
                equipmentBagTable.DataDelete(((EquipBagSyncList)syncActionData).deleteData);
                break;
            case "card":
                if (replace)
                {
                    cardTable.DataReplace(((CardSyncList)syncActionData).data);
                }
                cardTable.DataUpdate(((CardSyncList)syncActionData).insertData);
                cardTable.DataUpdate(((CardSyncList)syncActionData).updateData);
                cardTable.DataDelete(((CardSyncList)syncActionData).deleteData);
                break;
            case "userCardHistory":
                if (replace)
                {
                    cardHistoryTable.DataReplace(((UserCardHistorySyncList)syncActionData).data);
                }
                cardHistoryTable.DataUpdate(((UserCardHistorySyncList)syncActionData).insertData);
                cardHistoryTable.DataUpdate(((UserCardHistorySyncList)syncActionData).updateData);
                cardHistoryTable.DataDelete(((UserCardHistorySyncList)syncActionData).deleteData);
                break;
            case "userEquipmentHistory":
                if (replace)
                {
                    equipmentHistoryTable.DataReplace(((UserEquipmentHistorySyncList)syncActionData).data);
                }
                equipmentHistoryTable.DataUpdate(((UserEquipmentHistorySyncList)syncActionData).insertData);
                equipmentHistoryTable.DataUpdate(((UserEquipmentHistorySyncList)syncActionData).updateData);
                equipmentHistoryTable.DataDelete(((UserEquipmentHistorySyncList)syncActionData).deleteData);
                break;
            case "world":
                if (replace)
                {
                    worldTable.DataReplace(((WorldSyncList)syncActionData).data);
                }
                worldTable.DataUpdate(((WorldSyncList)syncActionData).insertData);
                worldTable.DataUpdate(((WorldSyncList)syncActionData).updateData);
                worldTable.DataDelete(((WorldSyncList)syncActionData).deleteData);
                break;
            case "chapter":
                if (replace)
                {
                    chapterTable.DataReplace(((ChapterSyncList)syncActionData).data);
                }
                chapterTable.DataUpdate(((ChapterSyncList)syncActionData).insertData);
                chapterTable.DataUpdate(((ChapterSyncList)syncActionData).updateData);
                chapterTable.DataDelete(((ChapterSyncList)syncActionData).deleteData);
                break;
            case "stage":
                if (replace)
                {
                    stageTable.DataReplace(((StageSyncList)syncActionData).data);
                }
                // Stage inserts go through DataInsert; every other case passes its insertData to
                // DataUpdate.
                stageTable.DataInsert(((StageSyncList)syncActionData).insertData);
                stageTable.DataUpdate(((StageSyncList)syncActionData).updateData);
                stageTable.DataDelete(((StageSyncList)syncActionData).deleteData);
                break;
            case "base":
                if (replace)
                {
                    coinTable.DataReplace(((BaseSyncList)syncActionData).data);
                }
                coinTable.DataUpdate(((BaseSyncList)syncActionData).insertData);
                coinTable.DataUpdate(((BaseSyncList)syncActionData).updateData);
                coinTable.DataDelete(((BaseSyncList)syncActionData).deleteData);
                break;
            case "userBase":
                if (replace)
                {
                    userCoinTable.DataReplace(((UserBaseSyncList)syncActionData).data);
                }
                userCoinTable.DataUpdate(((UserBaseSyncList)syncActionData).insertData);
                userCoinTable.DataUpdate(((UserBaseSyncList)syncActionData).updateData);
                userCoinTable.DataDelete(((UserBaseSyncList)syncActionData).deleteData);
                break;
            case "shop":
                if (replace)
                {
                    shopTable.DataReplace(((ShopSyncList)syncActionData).data);
                }
                shopTable.DataUpdate(((ShopSyncList)syncActionData).insertData);
                shopTable.DataUpdate(((ShopSyncList)syncActionData).updateData);
                shopTable.DataDelete(((ShopSyncList)syncActionData).deleteData);
                break;
            case "shopItem":
                if (replace)
                {
                    shopItemTable.DataReplace(((ShopItemSyncList)syncActionData).data);
                }
                shopItemTable.DataUpdate(((ShopItemSyncList)syncActionData).insertData);
                shopItemTable.DataUpdate(((ShopItemSyncList)syncActionData).updateData);
                shopItemTable.DataDelete(((ShopItemSyncList)syncActionData).deleteData);
                break;
            // The userExplorer sync updates explorerTable; explorerItemTable has no sync case.
            case "userExplorer":
                if (replace)
                {
                    explorerTable.DataReplace(((UserExplorerSyncList)syncActionData).data);
                }
                explorerTable.DataUpdate(((UserExplorerSyncList)syncActionData).insertData);
                explorerTable.DataUpdate(((UserExplorerSyncList)syncActionData).updateData);
                explorerTable.DataDelete(((UserExplorerSyncList)syncActionData).deleteData);
                break;
            case "userLoginReward":
                if (replace)
                {
                    userLoginRewardTable.DataReplace(((UserLoginRewardSyncList)syncActionData).data);
                }
                userLoginRewardTable.DataUpdate(((UserLoginRewardSyncList)syncActionData).insertData);
                userLoginRewardTable.DataUpdate(((UserLoginRewardSyncList)syncActionData).updateData);
                userLoginRewardTable.DataDelete(((UserLoginRewardSyncList)syncActionData).deleteData);
                break;
            case "reward":
                if (replace)
                {
                    rewardTable.DataReplace(((RewardSyncList)syncActionData).data);
                }
                rewardTable.DataUpdate(((RewardSyncList)syncActionData).insertData);
                rewardTable.DataUpdate(((RewardSyncList)syncActionData).updateData);
                rewardTable.DataDelete(((RewardSyncList)syncActionData).deleteData);
                break;
            // Any change to the stage-rank rows can change what rankingData returns, since that
            // property always reads the first row.
            case "stageRank":
                if (replace)
                {
                    stageRankTable.DataReplace(((StageRankSyncList)syncActionData).data);
                }
                stageRankTable.DataUpdate(((StageRankSyncList)syncActionData).insertData);
                stageRankTable.DataUpdate(((StageRankSyncList)syncActionData).updateData);
                stageRankTable.DataDelete(((StageRankSyncList)syncActionData).deleteData);
                break;
            case "stageRankScore":
                if (replace)
                {
                    stageRankScoreTable.DataReplace(((StageRankScoreSyncList)syncActionData).data);
                }
                stageRankScoreTable.DataUpdate(((StageRankScoreSyncList)syncActionData).insertData);
                stageRankScoreTable.DataUpdate(((StageRankScoreSyncList)syncActionData).updateData);
                stageRankScoreTable.DataDelete(((StageRankScoreSyncList)syncActionData).deleteData);
                break;
            case "stageRankReward":
                if (replace)
                {
                    stageRankRewardTable.DataReplace(((StageRankRewardSyncList)syncActionData).data);
                }
                stageRankRewardTable.DataUpdate(((StageRankRewardSyncList)syncActionData).insertData);
                stageRankRewardTable.DataUpdate(((StageRankRewardSyncList)syncActionData).updateData);
                stageRankRewardTable.DataDelete(((StageRankRewardSyncList)syncActionData).deleteData);
                break;
            case "userStageRank":
                if (replace)
                {
                    userStageRankTable.DataReplace(((UserStageRankSyncList)syncActionData).data);
                }
                userStageRankTable.DataUpdate(((UserStageRankSyncList)syncActionData).insertData);
                userStageRankTable.DataUpdate(((UserStageRankSyncList)syncActionData).updateData);
                userStageRankTable.DataDelete(((UserStageRankSyncList)syncActionData).deleteData);
                break;
            case "userStageRankReward":
                if (replace)
                {
                    userStageRankRewardTable.DataReplace(((UserStageRankRewardSyncList)syncActionData).data);
                }
                userStageRankRewardTable.DataUpdate(((UserStageRankRewardSyncList)syncActionData).insertData);
                userStageRankRewardTable.DataUpdate(((UserStageRankRewardSyncList)syncActionData).updateData);
                userStageRankRewardTable.DataDelete(((UserStageRankRewardSyncList)syncActionData).deleteData);
                break;
            case "message":
                if (replace)
                {
                    friendMessageTable.DataReplace(((MessageSyncList)syncActionData).data);
                }
                friendMessageTable.DataUpdate(((MessageSyncList)syncActionData).insertData);
                friendMessageTable.DataUpdate(((MessageSyncList)syncActionData).updateData);
                friendMessageTable.DataDelete(((MessageSyncList)syncActionData).deleteData);
                break;
            case "friendRequest":
                if (replace)
                {
                    friendRequestTable.DataReplace(((FriendRequestSyncList)syncActionData).data);
                }
                friendRequestTable.DataUpdate(((FriendRequestSyncList)syncActionData).insertData);
                friendRequestTable.DataUpdate(((FriendRequestSyncList)syncActionData).updateData);
                friendRequestTable.DataDelete(((FriendRequestSyncList)syncActionData).deleteData);
                break;
            case "iap":
                // After this case, UpdateIAPData in OnSyncDone rebuilds rewards for whatever
                // package IDs iapTable has queued in updatedIDs.
                if (replace)
                {
                    iapTable.DataReplace(((IapSyncList)syncActionData).data);
                }
                iapTable.DataUpdate(((IapSyncList)syncActionData).insertData);
                iapTable.DataUpdate(((IapSyncList)syncActionData).updateData);
                iapTable.DataDelete(((IapSyncList)syncActionData).deleteData);
                break;
            case "stageMission":
                if (replace)
                {
                    stageMissionTable.DataReplace(((StageMissionSyncList)syncActionData).data);
                }
                stageMissionTable.DataUpdate(((StageMissionSyncList)syncActionData).insertData);
                stageMissionTable.DataUpdate(((StageMissionSyncList)syncActionData).updateData);
                stageMissionTable.DataDelete(((StageMissionSyncList)syncActionData).deleteData);
                break;
            case "friend":
                if (replace)
                {
                    friendTable.DataReplace(((FriendSyncList)syncActionData).data);
                }
                friendTable.DataUpdate(((FriendSyncList)syncActionData).insertData);
                friendTable.DataUpdate(((FriendSyncList)syncActionData).updateData);
                friendTable.DataDelete(((FriendSyncList)syncActionData).deleteData);
                break;
            case "skillUp":
                if (replace)
                {
                    skillUpTable.DataReplace(((SkillUpSyncList)syncActionData).data);
                }
                skillUpTable.DataUpdate(((SkillUpSyncList)syncActionData).insertData);
                skillUpTable.DataUpdate(((SkillUpSyncList)syncActionData).updateData);
                skillUpTable.DataDelete(((SkillUpSyncList)syncActionData).deleteData);
                break;
            case "userSkillUp":
                if (replace)
                {
                    skillUpRecordTable.DataReplace(((UserSkillUpSyncList)syncActionData).data);
                }
                skillUpRecordTable.DataUpdate(((UserSkillUpSyncList)syncActionData).insertData);
                skillUpRecordTable.DataUpdate(((UserSkillUpSyncList)syncActionData).updateData);
                skillUpRecordTable.DataDelete(((UserSkillUpSyncList)syncActionData).deleteData);
                break;
			case "dlContent":
                if (replace)
                {
					dlcTable.DataReplace(((DlContentSyncList)syncActionData).data);
                }
				dlcTable.DataUpdate(((DlContentSyncList)syncActionData).insertData);
				dlcTable.DataUpdate(((DlContentSyncList)syncActionData).updateData);
				dlcTable.DataDelete(((DlContentSyncList)syncActionData).deleteData);
                break;
        }
    }


    /// <summary>
    /// Rebuilds the stage lists of chapters affected by stage changes and queues their worlds for
    /// the world pass. It removes duplicates from the stage table's pending lists. It calls
    /// UpdateStages on chapters keyed in updatedChapterIDs and on chapters that still list a stage
    /// in removedStageIDs, adds each one's worldId to chapterTable.updatedWorldIDs, and resets each
    /// list it used. It returns true if either list was non-empty. Example: updatedChapterIDs [3,
    /// 3, 7] becomes [3, 7], so chapters 3 and 7 are refreshed once each and their world IDs are
    /// queued.
    /// </summary>
    bool UpdateAffectedChapterData()
    {
        bool returnBool = false;

        // Duplicates are removed so that a chapter touched by several stage rows is refreshed
        // once, not once per row.
        stageTable.updatedChapterIDs = stageTable.updatedChapterIDs.Distinct().ToList();
        stageTable.removedStageIDs = stageTable.removedStageIDs.Distinct().ToList();

        //Update chapterData
        if (stageTable.updatedChapterIDs.Count > 0)
        {
            foreach (UIChapterData chapter in chapterTable.FindAllByKey(stageTable.updatedChapterIDs))
            {
                chapter.UpdateStages();
                // World IDs can repeat here when two chapters share a world;
                // UpdateAffectedWorldData removes the repeats.
                chapterTable.updatedWorldIDs.Add(chapter.worldId);
            }
            returnBool = true;
            stageTable.updatedChapterIDs = new List<int>();
        }

        if (stageTable.removedStageIDs.Count > 0)
        {
            // Every chapter's current stage list is scanned for any removed stage ID, so the cost
            // grows with chapters times stages. Chapters found here get the same refresh and world
            // queuing as above.
            foreach (UIChapterData chapter in chapterTable.FindAll(chapter => chapter.GetAllStage().Exists(stage => stageTable.removedStageIDs.Contains(stage.stageId))))
            {
                chapter.UpdateStages();
                chapterTable.updatedWorldIDs.Add(chapter.worldId);
            }
            returnBool = true;
            stageTable.removedStageIDs = new List<int>();
        }

        return returnBool;
    }

    /// <summary>
    /// Applies the same pattern one level up. It removes duplicates from chapterTable's pending
    /// world IDs and removed-chapter IDs. It calls UpdateChapters on worlds whose key is pending or
    /// that still list a removed chapter, resets the lists it used, and returns true if either list
    /// was non-empty. It consumes world IDs queued by UpdateAffectedChapterData, so it must run
    /// after that method.
    /// </summary>
    bool UpdateAffectedWorldData()
    {
        bool returnBool = false;

        chapterTable.updatedWorldIDs = chapterTable.updatedWorldIDs.Distinct().ToList();
        chapterTable.removedChapterIDs = chapterTable.removedChapterIDs.Distinct().ToList();

        //Update worldData
        if (chapterTable.updatedWorldIDs.Count > 0)
        {
            foreach (UIWorldData world in worldTable.FindAllByKey(chapterTable.updatedWorldIDs))
            {
                world.UpdateChapters();
            }
            returnBool = true;
            chapterTable.updatedWorldIDs = new List<int>();
        }

        if (chapterTable.removedChapterIDs.Count > 0)
        {
            foreach (UIWorldData world in worldTable.FindAll(world => world.GetAllChapters().Exists(chapter => chapterTable.removedChapterIDs.Contains(chapter.chapterId))))
            {
                world.UpdateChapters();
            }
            returnBool = true;
            chapterTable.removedChapterIDs = new List<int>();
        }

        return returnBool;
    }

    /// <summary>
    /// Runs the chapter pass, then the world pass. If either did any work, it rebuilds the cached
    /// world references and story lists from worldTable. If neither did, the caches are left
    /// exactly as they were, so world changes that queue no IDs on the stage or chapter table do
    /// not reach the caches.
    /// </summary>
    void UpdateTheWorld()
    {
        // Both passes are separate statements, so the world pass runs even when the chapter pass
        // found nothing, and it sees any world IDs the chapter pass queued.
        bool chapterDataDirty = UpdateAffectedChapterData();
        bool worldDataDirty = UpdateAffectedWorldData();

        if (chapterDataDirty || worldDataDirty)
        {
            // These six references and both lists are reset before worlds are reclassified, so a
            // type that no longer has a world leaves its reference null.
            normalWorld = null;
            hardWorld = null;
            specialWorld = null;
            mazeWorld = null;
            limitedWorld = null;
            huntingWorld = null;
            mainStorys = new List<UIMainStoryData>();
            sideStorys = new List<UIWorldData>();

            // Worlds are classified by worldType. When several worlds share a single-slot type,
            // the last one in dataList wins. Every SIDESTORY world is kept in sideStorys in table
            // order, and types without a case are skipped.
            foreach (UIWorldData world in worldTable.dataList)
            {
                switch (world.worldType)
                {
                    case World.WorldType.STORY:
                        normalWorld = world;
                        break;
                    case World.WorldType.HARDSTORY:
                        hardWorld = world;
                        break;
                    case World.WorldType.NORMAL:
                        specialWorld = world;
                        break;
                    case World.WorldType.MAZE:
                        mazeWorld = world;
                        break;
                    case World.WorldType.PERIOD:
                        limitedWorld = world;
                        break;
                    case World.WorldType.HUNTING:
                        huntingWorld = world;
                        break;
                    case World.WorldType.TUTORIAL:
                        tutorialWorld = world;
                        break;
					case World.WorldType.GAME:
						gameWorld = world;	
						break;
                    case World.WorldType.SIDESTORY:
                        sideStorys.Add(world);
                        break;
                    case World.WorldType.RANK:
                        rankingWorld = world;
                        break;
                }
            }

            // Main story entries need both the STORY and HARDSTORY worlds; if either is missing,
            // mainStorys stays empty.
            if (normalWorld != null && hardWorld != null)
            {
                foreach (UIChapterData normalChapter in normalWorld.GetAvailableChapters())
                {
                    // The hard chapter is the available hard-world chapter whose chapterId equals
                    // the normal chapter's hardModeId. List.Find returns null when nothing
                    // matches, so an entry can carry a null hard chapter. Example: a normal
                    // chapter with hardModeId 12 pairs with hard chapter 12 only if that chapter
                    // is available.
                    UIChapterData hardChapter = hardWorld.GetAvailableChapters().Find(x => x.chapterId == normalChapter.hardModeId);

                    mainStorys.Add(new UIMainStoryData(normalChapter, hardChapter));
                }
            }
        }
    }

    /// <summary>
    /// Builds fuse entries directly from the local DB, not from sync data. Each fuse record is
    /// paired with every fuse item row that shares its equipmentFuseID, and records with no items
    /// are dropped. Example: fuse 5 with two item rows gives one entry holding both rows, while
    /// fuse 6 with no rows gives nothing. The result goes to equipmentFuseTable through DataUpdate.
    /// </summary>
    void UpdateFuseData()
    {
        List<UIEquipmentFuseData> newFuseDataTable = new List<UIEquipmentFuseData>();
        List<EquipmentFuseData> allFuseData = DB.GetInstance().GetAllEquipmentFuseData();
        List<EquipmentFuseItemsData> allFuseItemsData = DB.GetInstance().GetAllEquipmentFuseItemData();

        foreach (EquipmentFuseData fuseData in allFuseData)
        {
            // FindAll scans every item row for each fuse record, so the work grows with records
            // times item rows.
            List<EquipmentFuseItemsData> fuseItems = allFuseItemsData.FindAll(x => x.equipmentFuseID == fuseData.equipmentFuseID);

            if (fuseItems.Count > 0)
            {
                newFuseDataTable.Add(new UIEquipmentFuseData(fuseData, fuseItems));
            }
        }

        equipmentFuseTable.DataUpdate(newFuseDataTable);
    }

    /// <summary>
    /// For each shop keyed in shopItemTable.updatedShopIDs, passes all shopItemTable rows with that
    /// shopID to UpdateShopItems, then sets livClassroomGroupID by shop type. Shop types with no
    /// case keep their previous value. The queue is reset only when it was non-empty.
    /// </summary>
    void UpdateShopData()
    {
        //Update if ShopItemSync included
        if (shopItemTable.updatedShopIDs.Count > 0)
        {
            foreach (UIShopData shopData in shopTable.FindAllByKey(shopItemTable.updatedShopIDs))
            {
                shopData.UpdateShopItems(shopItemTable.FindAll(x => x.shopID == shopData.shopID));
                switch(shopData.shopType){
                case ShopData.ShopType.NORMAL:
                    // Group numbers are fixed per shop type in code and are set again on every
                    // rebuild; they are not read from data.
                    shopData.livClassroomGroupID = 26;
                    break;
                case ShopData.ShopType.CANDY:
                    shopData.livClassroomGroupID = 27;
                    break;
                case ShopData.ShopType.GIFT:
                    shopData.livClassroomGroupID = 29;
                    break;
                case ShopData.ShopType.SLOT:
                    shopData.livClassroomGroupID = 31;
                    break;
                case ShopData.ShopType.GACHA:
                    shopData.livClassroomGroupID = 33;
                    break;
                }
            }
            shopItemTable.updatedShopIDs = new List<int>();
        }
    }

    /// <summary>
    /// Reads dialogue JSON text from MainUIConfig's uiDialogueData and parses it as an array with
    /// JsonHelper. Null or empty text returns an empty list without calling the parser.
    /// </summary>
    List<UIDialogueJsonData> GetUIDialogueJsonData()
    {
        string jsonString = MainUIConfig.GetInstance().uiDialogueData.text;

        if (!string.IsNullOrEmpty(jsonString))
        {
            return JsonHelper.GetJsonArray<UIDialogueJsonData>(jsonString);
        }
        else
        {
            return new List<UIDialogueJsonData>();
        }
    }

    /// <summary>
    /// Gives each IAP package keyed in iapTable.updatedIDs its reward list. Every IAP reward row
    /// from the local DB whose iapPackageID equals the package's packageID is looked up in
    /// rewardTable by rewardID, and rows whose reward is not found are skipped. Example: package 4
    /// with rows pointing at rewards 10 and 11, where only reward 10 is loaded, ends up with one
    /// reward. The DB reward list is read on every call, even when nothing is queued, and the queue
    /// is reset either way.
    /// </summary>
    void UpdateIAPData()
    {
        List<IapRewardSyncData> iapRewardList = DB.GetInstance().GetIAPRewardList();

        if (iapTable.updatedIDs.Count > 0)
        {
            foreach (UIIAPData iapData in iapTable.FindAllByKey(iapTable.updatedIDs))
            {
                List<UserAsset> iapRewards = new List<UserAsset>();

                foreach (IapRewardSyncData iapReward in iapRewardList.FindAll(x => x.iapPackageID == iapData.packageID))
                {
                    // rewardTable must already hold the current rewards, which is why this pass
                    // runs after the loads in Init and after the table updates in OnSyncDone.
                    UserAsset reward = rewardTable.FindByKey(iapReward.rewardID);

                    if (reward != null)
                    {
                        iapRewards.Add(reward);
                    }
                }

                iapData.UpdateIAPRewards(iapRewards);
            }
        }
        iapTable.updatedIDs = new List<int>();
    }

    /// <summary>
    /// Calls SetupReward for each achievement whose isSetupReward is false, so an achievement is
    /// not set up twice. This runs only from Init, so achievements added later by a sync are not
    /// set up here.
    /// </summary>
    void UpdateAchievementData()
    {
        foreach(UIAchievementData achievementData in achievementTable.dataList)
        {
            if(!achievementData.isSetupReward)
            {
                achievementData.SetupReward();
            }
        }
    }
}
