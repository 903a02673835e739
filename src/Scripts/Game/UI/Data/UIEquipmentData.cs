using System;
using System.Collections.Generic;

public class UIEquipmentData
{
    public UIEquipmentData(EquipBagSyncData equipmentServerData)
    {
        this.equipmentServerData = equipmentServerData;
        if (equipmentServerData.skill != null && equipmentServerData.skill.skillID > 0)
        {
            skillData = new UISkillData(equipmentServerData.skill);
            skillData.ownerType = UISkillData.OwnerType.EQUIPMENT;
        }
    }

    /// <summary>An equipment worn by this hero.</summary>
    public UIEquipmentData(EquipBagSyncData equipmentServerData, BagHeroes owner) : this(equipmentServerData)
    {
        this.owner = owner;
    }

    public EquipBagSyncData equipmentServerData { get; private set; }
    public BagHeroes owner { get; private set; }

    public int bagID { get { return equipmentServerData.equipBagID; } }
    public int equipmentID { get { return equipmentServerData.equipmentID; } }
    public int level { get { return equipmentServerData.level; } }
    public int rarity { get { return equipmentServerData.rarity; } }
    public int modHp { get { return equipmentServerData.hp; } }
    public int modAtk { get { return equipmentServerData.atk; } }
    public int modDef { get { return equipmentServerData.def; } }
    public int modRcv { get { return equipmentServerData.rcv; } }
    public int maxLevel { get { return equipmentServerData.maxLevel; } }
    public bool isMaxLevel { get { return level >= maxLevel; } }
    public bool isFavourited { get { return equipmentServerData.favourite; } }
    /// <summary>Worn: by its owner, or by a hero of the bag.</summary>
    public bool isEquipped { get { return owner != null || equipmentServerData.isEquipped; } }

    /// <summary>An equipment of the catalogue at this level.</summary>
    public static UIEquipmentData Create(int equipmentID, int level)
    {
        EquipBagSyncData data = ServerConnection.GetInstance().GetEquipByID(equipmentID, level);
        return new UIEquipmentData(data ?? new EquipBagSyncData { equipmentID = equipmentID, level = level });
    }

    /// <summary>The money to power this equipment up to its next level.</summary>
    public int GetUpgradeCost()
    {
        return ServerConnection.GetInstance().GetEquipRequiredMoney(equipmentID, level);
    }

    /// <summary>Two of the same equipment at the same level fuse into the next level.</summary>
    public bool CanFuseWith(UIEquipmentData other)
    {
        return other != null && other.bagID != bagID && (other.equipmentID == equipmentID || other.isWildCard) && other.level == level && !isMaxLevel;
    }

    public bool CanFuseWith(List<UIEquipmentData> others)
    {
        return others.Exists(x => CanFuseWith(x));
    }

    /// <summary>Fuses with any equipment of its level (param {"wildcard":1}).</summary>
    public bool isWildCard
    {
        get
        {
            Dictionary<string, object> param = string.IsNullOrEmpty(equipmentServerData.param) ? null : MiniJSON.Json.Deserialize(equipmentServerData.param) as Dictionary<string, object>;
            return param != null && param.ContainsKey("wildcard") && Convert.ToInt32(param["wildcard"]) == 1;
        }
    }

    /// <summary>A merge recipe starts from this equipment.</summary>
    public bool haveMerge
    {
        get { return Game.runtimeData.db.equipmentFuseTable.IsExists(x => x.equipmentID == equipmentID); }
    }

    /// <summary>The favourite mark was changed here and is not sent yet.</summary>
    public bool isModifiedFavourited { get; private set; }

    public void SetFavourite(bool isFavourited)
    {
        if (isFavourited != equipmentServerData.favourite)
        {
            equipmentServerData.favourite = isFavourited;
            isModifiedFavourited = !isModifiedFavourited;
        }
    }

    /// <summary>The favourite mark was sent.</summary>
    public void ClearModifiedFavourite()
    {
        isModifiedFavourited = false;
    }

    public int sellPrice { get { return equipmentServerData.sellPrice; } }
    public DateTime getDate { get { return equipmentServerData.getDate.ToDateTime(); } }

    /// <summary>Neither worn nor a favourite.</summary>
    public bool canSell { get { return !isEquipped && !isFavourited; } }

    /// <summary>Whether a selection screen offers it now.</summary>
    public bool tempCanSelect { get; set; }

    /// <summary>The lowest level of this equipment in the catalogue.</summary>
    public int minLevel
    {
        get
        {
            int min = level;
            foreach (UIEquipmentData data in Game.runtimeData.db.equipmentTable.dataList)
            {
                if (data.equipmentID == equipmentID && data.level < min)
                {
                    min = data.level;
                }
            }
            return min;
        }
    }

    /// <summary>Worn by the hero it is the favourite equipment of.</summary>
    public bool isAttachedExclusiveHero
    {
        get { return owner != null && ServerConnection.GetInstance().GetFavouriteEquipmentByCardID(owner.cardID).Contains(equipmentID); }
    }

    public UISkillData skillData { get; private set; }
    public bool haveSkill { get { return skillData != null; } }

    public DLC.EquipmentAsset GetSpriteAsset()
    {
        return new DLC.EquipmentAsset(equipmentID);
    }

    public string GetEquipmentHash()
    {
        return string.Format("{0}|{1}|{2}", equipmentID, bagID, level);
    }
}
