using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A hero card as the server sends it: a hero in the player's bag (bagID set) or a card of the catalogue.
/// </summary>
[Serializable]
public class BagHeroes
{
    [Serializable]
    public class Parameters
    {
        [Serializable]
        public class Boost
        {
            public int hp;
            public int atk;
            public int def;
            public int rcv;
        }

        public float aoeRange1;
        public float aoeRange2;
        public bool skillUp;
        /// <summary>
        /// A new Parameters starts with a Boost whose four values are all 0.
        /// </summary>
        public Boost boost = new Boost();
    }

    public int bagID;
    public int cardID;
    public int cardNo;
    public string name;
    public string description;
    public int rarity;
    public int cost;
    public Nature.Element element;
    public Coins.AttackType aoeType;
    public Coins.Race race;
    public BattleDefine.CoinSize size;

    public int level;
    public int maxLevel;
    public int exp;
    public int feedExp;
    public int sellPrice;
    public int skillLevel;
    public int maxSkillLevel;
    public bool skillUp;

    public int hp;
    public int atk;
    public int def;
    public int rcv;
    public int boosted;
    public int maxBoost;
    public int boostHp;
    public int boostAtk;
    public int boostDef;
    public int boostRcv;
    public int boostedHp;
    public int boostedAtk;
    public int boostedDef;
    public int boostedRcv;
    public int breaked;
    public bool @break;

    public bool favourite;
    public bool @lock;
    public bool hasTeam;
    public string getDate;
    public string param;

    public List<SkillSyncData> skills;
    public List<EquipBagSyncData> equipment;

    public BagHeroes()
    {
    }

    /// <summary>
    /// Copies every instance field by reflection, private ones included, so the cached
    /// __getDateTime, mEquips, team and haveEvo come along too. The lists are then replaced with
    /// new ones, so adding to or removing from a copy's list leaves the source's list alone; the
    /// entries themselves stay shared.
    /// </summary>
    public BagHeroes(BagHeroes cloneData)
    {
        foreach (System.Reflection.FieldInfo field in typeof(BagHeroes).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
        {
            field.SetValue(this, field.GetValue(cloneData));
        }
        if (cloneData.skills != null)
            skills = new List<SkillSyncData>(cloneData.skills);
        if (cloneData.equipment != null)
            equipment = new List<EquipBagSyncData>(cloneData.equipment);
        if (cloneData.team != null)
            team = new List<int>(cloneData.team);
        if (cloneData.mEquips != null)
            mEquips = new List<EquipmentsServerData>(cloneData.mEquips);
        // Copied through a JSON round trip so the copy owns its own Parameters and Boost objects.
        if (cloneData.__parameters != null)
            __parameters = JsonUtility.FromJson<Parameters>(JsonUtility.ToJson(cloneData.__parameters));
    }

    // set up by the client from its own tables
    [NonSerialized]
    public List<int> team;
    [NonSerialized]
    public bool haveEvo;

    /// <summary>
    /// team is filled in by the client after download; any non-null list, even an empty one, counts
    /// as set up.
    /// </summary>
    public bool isExtraDataSetup
    {
        get { return team != null; }
    }

    [NonSerialized]
    List<EquipmentsServerData> mEquips;

    /// <summary>The hero's equipments as the pages show and change them (read from equipment at first).</summary>
    public List<EquipmentsServerData> equips
    {
        get
        {
            // Built from equipment on first read and kept, so later changes to equipment are not
            // seen. Stays null while equipment is null.
            if (mEquips == null && equipment != null)
                mEquips = equipment.ConvertAll(x => (EquipmentsServerData)x);
            return mEquips;
        }
        set { mEquips = value; }
    }

    /// <summary>The hero's captain skill (null: none).</summary>
    public SkillSyncData skill
    {
        // The first CAPTAIN entry in skills.
        get { return skills != null ? skills.Find(x => x.type == SkillServerType.CAPTAIN) : null; }
    }

    public bool isFavourite
    {
        get { return favourite; }
        set { favourite = value; }
    }

    public bool isLock
    {
        get { return @lock; }
    }

    /// <summary>The total experience the hero's level needs.</summary>
    public int curExp
    {
        get { return DB.GetInstance().heroExp(cardID, level); }
    }

    /// <summary>The total experience the next level needs.</summary>
    public int nextExp
    {
        get { return DB.GetInstance().heroExp(cardID, level + 1); }
    }

    /// <summary>The hero's experience as a friend's hero is read (the older pages' name for exp).</summary>
    public int requireExp
    {
        get { return exp; }
    }

    /// <summary>Whether the player has ever owned this hero card.</summary>
    public bool hadCard
    {
        get { return DB.GetInstance().GetUserCardHistory().Contains(cardID); }
    }

    DateTime __getDateTime = DateTime.MinValue;
    public DateTime getDateTime
    {
        get
        {
            // DateTime.MinValue means "not parsed yet", so a getDate that parses to MinValue is
            // parsed again on every read.
            if (__getDateTime == DateTime.MinValue)
                __getDateTime = ExtensionMethods.GetConvertFromString(getDate);
            return __getDateTime;
        }
    }

    Parameters __parameters;
    public Parameters parameters
    {
        get
        {
            // Parsed from param once and cached, so later changes to param are not seen. Never
            // null: a null or empty param, or a parse that gives null, yields a Parameters with
            // default values.
            if (__parameters == null)
            {
                __parameters = string.IsNullOrEmpty(param) ? null : JsonUtility.FromJson<Parameters>(param);
                if (__parameters == null)
                    __parameters = new Parameters();
            }
            return __parameters;
        }
    }

    public string translatedName
    {
        get { return StringDefine.Translate(name); }
    }

    public string translatedDescription
    {
        get { return StringDefine.Translate(description); }
    }
}
