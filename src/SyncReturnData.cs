using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The sync block of a server answer: the tables of the player's data that changed, one field a table.
/// </summary>
[Serializable]
public class SyncReturnData
{
    /// <summary>
    /// Every public field is found by reflection in GetChangedDB. A new table needs only a public
    /// field of a SyncActionData type here.
    /// </summary>
    public AchievementSyncList achievement;
    public GiftSyncList gift;
    public DailyGiftSyncList dailyGift;
    public GachaCategorySyncList gachaCategory;
    public BagSyncList bag;
    public EquipBagSyncList equipBag;
    public CardSyncList card;
    public UserCardHistorySyncList userCardHistory;
    public UserEquipmentHistorySyncList userEquipmentHistory;
    public WorldSyncList world;
    public ChapterSyncList chapter;
    public StageSyncList stage;
    public BaseSyncList @base;
    public UserBaseSyncList userBase;
    public UserAccountSyncList userAccount;
    public UserTitleSyncList userTitle;
    public ShopSyncList shop;
    public ShopItemSyncList shopItem;
    public ExchangeSyncList exchange;
    public UserExplorerSyncList userExplorer;
    public UserLoginRewardSyncList userLoginReward;
    public RewardSyncList reward;
    public StageRankSyncList stageRank;
    public StageRankScoreSyncList stageRankScore;
    public StageRankRewardSyncList stageRankReward;
    public UserStageRankSyncList userStageRank;
    public UserStageRankRewardSyncList userStageRankReward;
    public MessageSyncList message;
    public FriendRequestSyncList friendRequest;
    public IapSyncList iap;
    public IapRecordSyncList iapRecord;
    public StageMissionSyncList stageMission;
    public MissionSyncList userMission;
    public StageDropSyncList stageDrop;
    public FriendSyncList friend;
    public SkillUpSyncList skillUp;
    public UserSkillUpSyncList userSkillUp;
    public DlContentSyncList dlContent;
    public EquipmentSyncList equipment;
    public EvolutionSyncList evolution;
    public SkillSyncList skill;
    public TutorialSyncList tutorial;
    public TutorialGroupSyncList tutorialGroup;
    public ConfigSyncList config;
    public TeamSyncList team;
    public EquipmentFuseSyncList equipmentFuse;
    public EquipmentFuseItemSyncList equipmentFuseItem;
    public IapRewardSyncList iapReward;
    public UserLevelSyncList userLevel;
    public EquipmentUpgradeSyncList equipmentUpgrade;
    public ExplorerItemSyncList explorerItem;
    public AnnouncementSyncList announcement;
    public CardExpSyncList cardExp;
    public TextSyncList text;
    public UserSyncList user;

    /// <summary>The tables this answer changes.</summary>
    public List<SyncActionData> GetChangedDB()
    {
        List<SyncActionData> changed = new List<SyncActionData>();
        // GetFields gives no set order, so callers must not depend on the order of the tables.
        // Fields that are not SyncActionData give null here and are skipped.
        foreach (FieldInfo field in GetType().GetFields())
        {
            SyncActionData data = field.GetValue(this) as SyncActionData;
            // A null field, or one with no tableName, is a table this answer did not send.
            if (data != null && !string.IsNullOrEmpty(data.tableName))
            {
                changed.Add(data);
            }
        }
        return changed;
    }
}
