using System;
using System.Collections.Generic;

/// <summary>
/// Something the player owns or gets: a currency, a hero, an equipment, an item; values are its ID, level and
/// quantity as the type says.
/// </summary>
public class UserAsset
{
    public enum Type
    {
        NONE,
        UNKNOWN,
        COIN,
        DIAMOND,
        CANDY,
        HERO,
        EQUIP,
        ITEM,
        BASE,
        TITLE,
        EXPLORER_TICKET,
        HERO_SLOT,
        EQUIP_SLOT,
        FRIEND_SLOT,
        BATTLE_BOMB,
        BATTLE_HP100,
        BATTLE_SP100,
        BATTLE_SHIELD
    }

    //which of the values is the quantity (MainUIConfig.WalletData)
    public enum QuantityValueType
    {
        VALUE_1,
    }

    public enum TypeTitleType
    {
        CONSUMABLE,
    }

    public enum PrefixSuffixType
    {
        NONE,
    }

    public Type type;
    public long[] values;

    public UserAsset(Type type, long[] values)
    {
        this.type = type;
        this.values = values ?? new long[0];
    }

    /// <summary>An asset of this kind with no values (as the player's holding of it is shown).</summary>
    public UserAsset(Type type) : this(type, null)
    {
    }

    public UserAsset(UserAsset userAsset) : this(userAsset.type, (long[])userAsset.values.Clone())
    {
        __hero = userAsset.__hero;
        __equip = userAsset.__equip;
    }

    public UserAsset(UIHeroData heroData) : this(Type.HERO, new long[] { heroData.cardID, heroData.level, 1 })
    {
        hero = heroData;
    }

    public UserAsset(UIEquipmentData equipmentData) : this(Type.EQUIP, new long[] { equipmentData.equipmentID, equipmentData.level, 1 })
    {
        equip = equipmentData;
    }

    /// <summary>A reward as a user asset: heroes and equipments are (ID, level in param or 1, one), the others (value).</summary>
    public static UserAsset Parse(RewardSyncData reward)
    {
        return Parse(reward.type, reward.value, reward.param);
    }

    public static UserAsset Parse(ChapterExplorerItemStaticInfo explorerItem)
    {
        return Parse(explorerItem.type, explorerItem.value, explorerItem.param);
    }

    static UserAsset Parse(Stage.RewardType rewardType, int value, string param)
    {
        int level;
        switch (rewardType)
        {
            case Stage.RewardType.HERO:
                return new UserAsset(Type.HERO, new long[] { value, int.TryParse(param, out level) ? level : 1, 1 });
            case Stage.RewardType.EQUIPMENT:
                return new UserAsset(Type.EQUIP, new long[] { value, int.TryParse(param, out level) ? level : 1, 1 });
            case Stage.RewardType.COINS: return new UserAsset(Type.COIN, new long[] { value });
            case Stage.RewardType.DIAMOND: return new UserAsset(Type.DIAMOND, new long[] { value });
            case Stage.RewardType.CANDY: return new UserAsset(Type.CANDY, new long[] { value });
            case Stage.RewardType.EXPLORERKEY: return new UserAsset(Type.EXPLORER_TICKET, new long[] { value });
            case Stage.RewardType.TITLE: return new UserAsset(Type.TITLE, new long[] { value });
            case Stage.RewardType.BASE: return new UserAsset(Type.BASE, new long[] { value });
            case Stage.RewardType.BAGSLOT: return new UserAsset(Type.HERO_SLOT, new long[] { value });
            case Stage.RewardType.EQUIPSLOT: return new UserAsset(Type.EQUIP_SLOT, new long[] { value });
            case Stage.RewardType.FRIENDSLOT: return new UserAsset(Type.FRIEND_SLOT, new long[] { value });
            case Stage.RewardType.BOMBTICKET: return new UserAsset(Type.BATTLE_BOMB, new long[] { value });
            default: return new UserAsset(Type.UNKNOWN, new long[] { value });
        }
    }

    UIHeroData __hero;
    /// <summary>The hero this asset is (made from one, or from its ID and level).</summary>
    public UIHeroData hero
    {
        get
        {
            if (__hero == null && type == Type.HERO)
            {
                __hero = UIHeroData.Create((int)value1, (int)Math.Max(1, value2));
            }
            return __hero;
        }
        private set { __hero = value; }
    }

    UIEquipmentData __equip;
    /// <summary>The equipment this asset is (made from one, or from its ID and level).</summary>
    public UIEquipmentData equip
    {
        get
        {
            if (__equip == null && type == Type.EQUIP)
            {
                __equip = UIEquipmentData.Create((int)value1, (int)value2);
            }
            return __equip;
        }
        private set { __equip = value; }
    }

    public BaseData baseData { get { return type == Type.BASE ? new BaseData { baseID = (int)value1 } : null; } }
    public TitleData titleData { get { return type == Type.TITLE ? new TitleData { titleID = (int)value1 } : null; } }

    public long value1 { get { return GetValue(0); } }
    public long value2 { get { return GetValue(1); } }
    public long value3 { get { return GetValue(2); } }

    /// <summary>Bases and titles are held once; the other assets come in quantities.</summary>
    public bool haveQuantity { get { return type != Type.BASE && type != Type.TITLE; } }

    int quantityIndex { get { return type == Type.HERO || type == Type.EQUIP ? 2 : 0; } }

    public void AddQuantity(long quantity)
    {
        if (values.Length <= quantityIndex)
        {
            Array.Resize(ref values, quantityIndex + 1);
        }
        values[quantityIndex] += quantity;
    }

    long GetValue(int index)
    {
        return index < values.Length ? values[index] : 0;
    }

    /// <summary>How many: heroes and equipments are (ID, level, quantity), the others (quantity).</summary>
    public long quantity
    {
        get { return GetValue(quantityIndex); }
    }

    /// <summary>The rarity of the panel behind the asset's icon: the hero's or equipment's, else the plainest.</summary>
    public int panelRarity
    {
        get
        {
            if (hero != null)
            {
                return hero.rarity;
            }
            if (equip != null)
            {
                return equip.rarity;
            }
            return 1;
        }
    }

    /// <summary>The scale of the asset's icon in a slot icon.</summary>
    public float spriteScale
    {
        get { return 1f; }
    }

    /// <summary>The asset's name: the hero's, or its kind's.</summary>
    public string title
    {
        get
        {
            if (hero != null)
            {
                return hero.name;
            }
            return Translate.T(MainUIConfig.GetInstance().GetWalletData(type).translationKey);
        }
    }

    #region Battle items

    /// <summary>The stage reward type this asset is given and used as (battle items: their tickets).</summary>
    public Stage.RewardType stageRewardType
    {
        get
        {
            switch (type)
            {
                case Type.BATTLE_BOMB: return Stage.RewardType.BOMBTICKET;
                case Type.BATTLE_SHIELD: return Stage.RewardType.SHIELD;
                case Type.BATTLE_HP100: return Stage.RewardType.HP;
                case Type.BATTLE_SP100: return Stage.RewardType.SP;
                default: return MainUIConfig.GetInstance().GetWalletData(type).rewardType;
            }
        }
    }

    /// <summary>The asset's icon, as the wallet settings give it.</summary>
    public UnityEngine.Sprite sprite
    {
        get { return MainUIConfig.GetInstance().GetWalletData(type).userAssetSprite; }
    }

    /// <summary>The name with the quantity ("name x2") when there are more than one.</summary>
    public string titleFull
    {
        get { return quantity > 1 ? title + " x" + quantity : title; }
    }

    /// <summary>How many of this kind the player holds (the currencies and battle items of the profile).</summary>
    public long userHoldingCount
    {
        get
        {
            PlayerProfile profile = GlobalData.GetInstance().playerProfile;
            if (profile == null)
            {
                return 0;
            }
            switch (type)
            {
                case Type.COIN: return profile.coin;
                case Type.DIAMOND: return profile.diamond;
                case Type.CANDY: return profile.candy;
                case Type.EXPLORER_TICKET: return profile.explorerKey;
                case Type.BATTLE_BOMB: return profile.bombTicket;
                case Type.BATTLE_SHIELD: return profile.shieldTicket;
                case Type.BATTLE_HP100: return profile.hpTicket;
                case Type.BATTLE_SP100: return profile.spTicket;
                default: return 0;
            }
        }
    }

    #endregion
}
