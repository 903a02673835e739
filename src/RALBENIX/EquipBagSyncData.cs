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
    public int level;
    public int maxLevel;
    public bool favourite;
    public int rarity;
    public int hp;
    public int atk;
    public int def;
    public int rcv;
    public SkillSyncData skill;
    public bool isFavourite;
    public int sellPrice;
}
