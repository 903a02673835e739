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
}
