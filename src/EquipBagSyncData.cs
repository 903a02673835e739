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
    /// <summary>Extra settings as JSON ({"wildcard":1}: fuses with any equipment of its level).</summary>
    public string param;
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
    public int equipmentNo;
    public int critical;
    public int resourceID;
    public int type;
    public int value;
    public int teamOrder;
    public int minLevel;
    /// <summary>The hero cards this equipment suits.</summary>
    public List<int> cards;

    public string fullName { get { return name; } }
    public string fullDescription { get { return description; } }
    /// <summary>The name in the original language.</summary>
    public string origName { get { return StringDefine.TranslateOriginal(name); } }
    public string origDescription { get { return StringDefine.TranslateOriginal(description); } }

    /// <summary>Whether a hero of the bag wears it.</summary>
    public bool isEquipped
    {
        get
        {
            // Bag id 0 is a catalogue entry, which no hero can wear; otherwise every hero's
            // equipment is scanned on each read.
            return equipBagID != 0 && ServerConnection.GetInstance().GetHeroesList().Exists(
                hero => hero.equipment != null && hero.equipment.Exists(x => x != null && x.equipBagID == equipBagID));
        }
    }

    /// <summary>
    /// Leaves every field at its default, so a serializer can fill the public fields.
    /// </summary>
    public EquipBagSyncData()
    {
    }

    /// <summary>An equipment of the bag with these values (its names in the original language and whether it is worn follow from its name and bag id).</summary>
    public EquipBagSyncData(int equipBagID, int equipmentID, int equipmentNo, string fullName, string fullDescription, string origName, string origDescription, string param,
        int hp, int def, int atk, int rcv, SkillSyncData skill, int critical, int sellPrice, int resourceID, int type, int value, int rarity, int level,
        bool favourite, bool isEquipped, int teamOrder, int minLevel, int maxLevel, string getDate, List<int> cards)
    {
        // favouriteEquip is not set here and stays 0; the origName, origDescription and isEquipped
        // arguments are not stored.
        this.equipBagID = equipBagID;
        this.equipmentID = equipmentID;
        this.equipmentNo = equipmentNo;
        this.name = fullName;
        this.description = fullDescription;
        this.param = param;
        this.hp = hp;
        this.def = def;
        this.atk = atk;
        this.rcv = rcv;
        this.skill = skill;
        this.critical = critical;
        this.sellPrice = sellPrice;
        this.resourceID = resourceID;
        this.type = type;
        this.value = value;
        this.rarity = rarity;
        this.level = level;
        this.favourite = favourite;
        this.teamOrder = teamOrder;
        this.minLevel = minLevel;
        this.maxLevel = maxLevel;
        this.getDate = getDate;
        this.cards = cards;
    }

    /// <summary>The equipment as the older pages read it (equipped: a hero of the bag wears it).</summary>
    public static implicit operator EquipmentsServerData(EquipBagSyncData data)
    {
        // A null equipment converts to null.
        if (data == null)
            return null;
        // Several values go as fixed constants (empty param, zeros, 1, an empty card list), so
        // converting back looks the record up instead of reading these.
        return new EquipmentsServerData(data.equipBagID, data.equipmentID, data.equipmentID, data.name, data.description,
            data.name, data.description, string.Empty, data.hp, data.def, data.atk, data.rcv, data.skill, 0, data.sellPrice,
            0, 0, 0, data.rarity, data.level, data.favourite, data.isEquipped, 0, 1, data.maxLevel,
            ExtensionMethods.GetConvertFromString(data.getDate), new List<int>(), false);
    }

    /// <summary>The record an older page's equipment stands for: the bag's own, or the catalogue's at its level.</summary>
    public static implicit operator EquipBagSyncData(EquipmentsServerData data)
    {
        // A null equipment converts to null.
        if (data == null)
            return null;
        // The bag record wins when the bag id matches; otherwise, or for bag id 0, the result is
        // the catalogue entry GetEquipByID gives for that id and level.
        EquipBagSyncData bagEquipment = data.equipBagID != 0 ? ServerConnection.GetInstance().GetEquipmentList().Find(x => x.equipBagID == data.equipBagID) : null;
        return bagEquipment ?? ServerConnection.GetInstance().GetEquipByID(data.equipmentID, data.level);
    }
}
