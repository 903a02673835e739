using System;
using System.Collections.Generic;

/// <summary>
/// An equipment: in the player's bag (equipBagID set) or a level of an equipment of the catalogue.
/// </summary>
[Serializable]
public class EquipBagSyncData
{
    public int equipBagID;
    public int equipmentID;
    public string name;
    public string description;
    public int level;
    public int maxLevel;
    public bool favourite;
    /// <summary>The hero card this equipment is the favourite (exclusive) equipment of.</summary>
    public int favouriteEquip;
    public int rarity;
    public int hp;
    public int atk;
    public int def;
    public int rcv;
    public SkillSyncData skill;
    public int sellPrice;
    /// <summary>When the player got it.</summary>
    public string getDate;

    /// <summary>The equipment as the older pages read it (equipped: a hero of the bag wears it).</summary>
    public static implicit operator EquipmentsServerData(EquipBagSyncData data)
    {
        if (data == null)
            return null;
        bool isEquipped = data.equipBagID != 0 && ServerConnection.GetInstance().GetHeroesList().Exists(
            hero => hero.equipment != null && hero.equipment.Exists(x => x != null && x.equipBagID == data.equipBagID));
        return new EquipmentsServerData(data.equipBagID, data.equipmentID, data.equipmentID, data.name, data.description,
            data.name, data.description, string.Empty, data.hp, data.def, data.atk, data.rcv, data.skill, 0, data.sellPrice,
            0, 0, 0, data.rarity, data.level, data.favourite, isEquipped, 0, 1, data.maxLevel,
            ExtensionMethods.GetConvertFromString(data.getDate), new List<int>(), false);
    }

    /// <summary>The record an older page's equipment stands for: the bag's own, or the catalogue's at its level.</summary>
    public static implicit operator EquipBagSyncData(EquipmentsServerData data)
    {
        if (data == null)
            return null;
        EquipBagSyncData bagEquipment = data.equipBagID != 0 ? ServerConnection.GetInstance().GetEquipmentList().Find(x => x.equipBagID == data.equipBagID) : null;
        return bagEquipment ?? ServerConnection.GetInstance().GetEquipByID(data.equipmentID, data.level);
    }
}
