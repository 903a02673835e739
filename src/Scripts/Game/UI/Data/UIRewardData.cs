using System;
using System.Collections.Generic;

public class UIRewardData : UserAsset
{
    public UIRewardData(RewardSyncData rewardSyncData) : base(GetAssetType(rewardSyncData.type), new long[] { rewardSyncData.value })
    {
        this.rewardSyncData = rewardSyncData;
    }

    public RewardSyncData rewardSyncData { get; private set; }

    public int rewardID { get { return rewardSyncData.rewardID; } }

    /// <summary>What the reward was given for (shown under it).</summary>
    public string extraDescription { get; private set; }

    public void SetExtraDescription(string extraDescription)
    {
        this.extraDescription = extraDescription;
    }

    static Type GetAssetType(Stage.RewardType rewardType)
    {
        switch (rewardType)
        {
            case Stage.RewardType.COINS: return Type.COIN;
            case Stage.RewardType.DIAMOND: return Type.DIAMOND;
            case Stage.RewardType.CANDY: return Type.CANDY;
            case Stage.RewardType.HERO: return Type.HERO;
            case Stage.RewardType.EQUIPMENT: return Type.EQUIP;
            case Stage.RewardType.TITLE: return Type.TITLE;
            case Stage.RewardType.BASE: return Type.BASE;
            case Stage.RewardType.EXPLORERKEY: return Type.EXPLORER_TICKET;
            case Stage.RewardType.BAGSLOT: return Type.HERO_SLOT;
            case Stage.RewardType.EQUIPSLOT: return Type.EQUIP_SLOT;
            case Stage.RewardType.FRIENDSLOT: return Type.FRIEND_SLOT;
            case Stage.RewardType.BOMBTICKET: return Type.BATTLE_BOMB;
            case Stage.RewardType.NONE: return Type.NONE;
            default: return Type.ITEM;
        }
    }
}
