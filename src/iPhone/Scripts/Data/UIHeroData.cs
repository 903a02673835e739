/*
 * Wraps one server hero record (BagHeroes) and turns it into display values, derived stats,
 * eligibility checks and asset handles for the UI. Most getters read heroServerData at call time.
 * Three things are built lazily and cached, each behind its own flag: the skill and equipment
 * lists (InitSkillData), the exp bounds of the current level (InitExpData) and the evolution
 * entry. BaseSetup builds a per-card bitmask of element, attack type and race once and keeps it in
 * a static dictionary shared by all instances, so filter checks are bitwise tests. Equipment
 * changes are written back to the record by RefreshEquipment, which reruns BaseSetup so the skill
 * lists are rebuilt on the next read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DLC;

public class UIHeroData
{
    /// <summary>
    /// InitSkillData sets this at its start. BaseSetup clears it, so the next read of any skill or
    /// equipment property rebuilds every list and both single skills from the current record.
    /// </summary>
    protected bool isInitedSkillData = false;

    /// <summary>
    /// When true, isFavourite reports the opposite of the server favourite flag, without changing
    /// heroServerData.
    /// </summary>
    public bool isModifiedFavourited = false;

    public bool tempCanSelect = false;

    /// <summary>
    /// Rebuilt by InitSkillData from heroServerData.equips in record order. Only the first two
    /// entries feed the equipment stat, hash and write-back members.
    /// </summary>
    private List<UIEquipmentData> _equipments = new List<UIEquipmentData>();

    private List<UISkillData> _baseSkills =  new List<UISkillData>();

    private List<UISkillData> _passiveSkills =  new List<UISkillData>();

    /// <summary>
    /// Skills carried by equipment, in equipment order. The same skills are appended to _modSkills
    /// and _passiveSkills, after the hero's own passives.
    /// </summary>
    private List<UISkillData> _equipmentSkills = new List<UISkillData>();

    private List<UISkillData> _modSkills = new List<UISkillData>();

    private UISkillData _leaderSkill = null;

    private UISkillData _superSkill = null;

    /// <summary>
    /// Exp thresholds of the current level and of the next level, filled once by InitExpData.
    /// </summary>
    private int _currentBaseExp = 0;
    private int _currentMaxExp = 0;

    /// <summary>
    /// BaseSetup does not reset these two flags, so the exp bounds and evolution entry keep the
    /// values from their first computation.
    /// </summary>
    private bool isInitedExpData = false;
    private bool isInitedEvoData = false;
    /// <summary>
    /// Stays null when the card has no row in the evolution table. isInitedEvoData is set either
    /// way, so that lookup is not repeated.
    /// </summary>
    private CardEvolutionSyncData __evolutionData;

    /// <summary>
    /// Every instance goes through BaseSetup, so heroFilter is set before any filter check runs.
    /// </summary>
    public UIHeroData(BagHeroes heroServerData)
    {
        BaseSetup(heroServerData);
    }

    /// <summary>
    /// Selects which hero image a HeroAsset resolves. GetAllRelativeSpriteAssets requests every
    /// value except ALL.
    /// </summary>
    public enum AssetType
    {
        ALL,

        ICON,
        SLOT_ICON,
        PROFILE,
        INGAME_NORMAL,
        INGAME_HURT,
    }

    #region  hero filters

    /// <summary>
    /// Keyed by cardID and shared by all instances. The first instance built for a card fixes its
    /// mask for every later instance of that card.
    /// </summary>
    private static Dictionary<int, HeroFilter> cachedHeroFilterDict = new Dictionary<int, HeroFilter>();

    #endregion

    #region sprites / textures 

    /// <summary>
    /// Returns a new handle on each call. The image is read only when a Load method is called on
    /// the handle.
    /// </summary>
    public HeroAsset GetSpriteAsset(AssetType assetType)
    {
        return new DLC.HeroAsset(this, assetType);
    }

    /// <summary>
    /// Collects the five hero images plus one icon per passive skill, and reading passiveSkills
    /// runs InitSkillData if needed. Only the skill icons are flagged canIgnore.
    /// </summary>
    public List<Asset> GetAllRelativeSpriteAssets()
    {
        List<Asset> assets = new List<Asset>();
        assets.Add(GetSpriteAsset(AssetType.ICON));
        assets.Add(GetSpriteAsset(AssetType.SLOT_ICON));
        assets.Add(GetSpriteAsset(AssetType.PROFILE));
        assets.Add(GetSpriteAsset(AssetType.INGAME_HURT));
        assets.Add(GetSpriteAsset(AssetType.INGAME_NORMAL));
        foreach (UISkillData data in passiveSkills)
        {
            Asset item = new SkillIconAsset(data);
            item.canIgnore = true;
            assets.Add(item);
        }
        return assets;
    }

    /// <summary>
    /// The static overloads take a bare cardID, so art can be loaded without building a UIHeroData.
    /// The instance overloads route through GetSpriteAsset on the given hero.
    /// </summary>
    public static Sprite GetHeroSprite(int cardID, AssetType assetType)
    {
        return new HeroAsset(cardID, assetType).LoadSprite();
    }

    public static HeroProfile_TextureRawBundle GetProfileAsset(int cardID)
    {
        return new HeroAsset(cardID, AssetType.PROFILE).LoadTextureRawBundle<HeroProfile_TextureRawBundle>();
    }

    public static HeroBattle_TextureRawBundle GetBattleNormalAsset(UIHeroData heroData)
    {
        return heroData.GetSpriteAsset(AssetType.INGAME_NORMAL).LoadTextureRawBundle<HeroBattle_TextureRawBundle>();
    }

    public static HeroBattle_TextureRawBundle GetBattleNormalAsset(int cardID)
    {
        return new HeroAsset(cardID, AssetType.INGAME_NORMAL).LoadTextureRawBundle<HeroBattle_TextureRawBundle>();
    }

    public static HeroBattle_TextureRawBundle GetBattleHurtAsset(UIHeroData heroData)
    {
        return heroData.GetSpriteAsset(AssetType.INGAME_HURT).LoadTextureRawBundle<HeroBattle_TextureRawBundle>();
    }

    public static HeroBattle_TextureRawBundle GetBattleHurtAsset(int cardID)
    {
        return new HeroAsset(cardID, AssetType.INGAME_HURT).LoadTextureRawBundle<HeroBattle_TextureRawBundle>();
    }

    #endregion

    #region tags

    public static string GetElementName(UIHeroData heroData)
    {
        return GetElementName(heroData.element);
    }

    /// <summary>
    /// Maps the five elements to translation keys ELEMENT_1 to ELEMENT_5. Any other value returns
    /// an empty string.
    /// </summary>
    public static string GetElementName(Nature.Element element)
    {
        switch(element)
        {
        case Nature.Element.WATER: return Translate.T("ELEMENT_1");
        case Nature.Element.FIRE: return Translate.T("ELEMENT_2");
        case Nature.Element.WOOD: return Translate.T("ELEMENT_3");
        case Nature.Element.LIGHT: return Translate.T("ELEMENT_4");
        case Nature.Element.DARK: return Translate.T("ELEMENT_5");
        }
        return string.Empty;
    }

    public static string GetRaceName(UIHeroData heroData)
    {
        return GetRaceName(heroData.race);
    }

    /// <summary>
    /// Maps races to RACE_1 to RACE_10 in the order listed. Unlisted values return an empty string.
    /// </summary>
    public static string GetRaceName(Coins.Race race)
    {
        switch(race)
        {
        case Coins.Race.MYTHICAL: return Translate.T("RACE_1");
        case Coins.Race.LEGEND: return Translate.T("RACE_2");
        case Coins.Race.HERO: return Translate.T("RACE_3");
        case Coins.Race.CHAOS: return Translate.T("RACE_4");
        case Coins.Race.GROUP: return Translate.T("RACE_5");
        case Coins.Race.WILD: return Translate.T("RACE_6");
        case Coins.Race.EXP: return Translate.T("RACE_7");
        case Coins.Race.EVO: return Translate.T("RACE_8");
        case Coins.Race.STA: return Translate.T("RACE_9");
        case Coins.Race.GOLD: return Translate.T("RACE_10");
        }
        return string.Empty;
    }

    public static string GetAttackTypeName(UIHeroData heroData)
    {
        return GetAttackTypeName(heroData.aoeType);
    }

    /// <summary>
    /// Attack type keys start at 0, unlike the element and race keys. Unknown values return an
    /// empty string.
    /// </summary>
    public static string GetAttackTypeName(Coins.AttackType attackType)
    {
        switch(attackType)
        {
        case Coins.AttackType.MELEE: return Translate.T("ATTACK_TYPE_0");
        case Coins.AttackType.RANGE: return Translate.T("ATTACK_TYPE_1");
        case Coins.AttackType.MAGE: return Translate.T("ATTACK_TYPE_2");
        }
        return string.Empty;
    }

    public static string GetCoinSizeName(UIHeroData heroData)
    {
        return GetCoinSizeName(heroData.size);
    }
    
    /// <summary>
    /// Sizes S, M and L map to COIN_SIZE_0 to COIN_SIZE_2. Anything else returns an empty string.
    /// </summary>
    public static string GetCoinSizeName(BattleDefine.CoinSize coinSize)
    {
        switch(coinSize)
        {
        case BattleDefine.CoinSize.S: return Translate.T("COIN_SIZE_0");
        case BattleDefine.CoinSize.M: return Translate.T("COIN_SIZE_1");
        case BattleDefine.CoinSize.L: return Translate.T("COIN_SIZE_2");
        }
        return string.Empty;
    }

    #endregion

    #region Data

    public BagHeroes heroServerData{ get; private set; }

    public HeroFilter heroFilter{ get; private set; }

    /// <summary>
    /// The first read on a fresh or re-set-up instance runs InitSkillData, which rebuilds all the
    /// collections together. The getter returns the field itself, so the equipment stat properties
    /// read whatever that list holds.
    /// </summary>
    public List<UIEquipmentData> equipments
    {
        get
        {
            if(!isInitedSkillData)
            {
                InitSkillData();
            }
            return _equipments;
        }
    }

    public List<UISkillData> baseSkills
    {
        get
        {
            if(!isInitedSkillData)
            {
                InitSkillData();
            }
            return _baseSkills;
        }
    }

    public List<UISkillData> equipmentSkills
    {
        get
        {
            if(!isInitedSkillData)
            {
                InitSkillData();
            }
            return _equipmentSkills;
        }
    }

    public List<UISkillData> passiveSkills
    {
        get
        {
            if(!isInitedSkillData)
            {
                InitSkillData();
            }
            return _passiveSkills;
        }
    }

    public List<UISkillData> modSkills
    {
        get
        {
            if(!isInitedSkillData)
            {
                InitSkillData();
            }
            return _modSkills;
        }
    }

    /// <summary>
    /// Holds the last leader skill found in the server skill list. Only InitSkillData uses the
    /// private setter.
    /// </summary>
    public UISkillData leaderSkill
    {
        get
        {
            if(!isInitedSkillData)
            {
                InitSkillData();
            }
            return _leaderSkill;
        }

        private set
        {
            _leaderSkill = value;
        }
    }

    public UISkillData superSkill
    {
        get
        {
            if(!isInitedSkillData)
            {
                InitSkillData();
            }
            return _superSkill;
        }

        private set
        {
            _superSkill = value;
        }
    }

    public string name
    {
        get{ return heroServerData.translatedName; }
    }

    public string story
    {
        get{ return heroServerData.translatedDescription; }
    }

    /// <summary>
    /// cardID and cardNo both return heroServerData.cardNo.
    /// </summary>
    public int cardID
    {
        get{ return heroServerData.cardNo; }
    }

    public int cardNo
    {
        get{ return heroServerData.cardNo; }
    }

    /// <summary>
    /// A negative server price is reported as 0.
    /// </summary>
    public int sellPrice
    {
        get{ return Mathf.Clamp(heroServerData.sellPrice, 0, int.MaxValue); }
    }

    /// <summary>
    /// Checks the global card history table, so the answer concerns the card number, not this bag
    /// entry.
    /// </summary>
    public bool isOwned
    {
        get{ return Game.runtimeData.db.cardHistoryTable.dataList.Contains(cardID); }
    }

    public int bagID
    {
        get{ return heroServerData.bagID; }
    }

    /// <summary>
    /// Clamped to the range 1 to maxLevel. The exp lookups and isMaxLevel use this clamped value,
    /// not the raw server level.
    /// </summary>
    public int level
    {
        get{ return Mathf.Clamp(heroServerData.level, 1, maxLevel); }
    }

    public int maxLevel
    {
        get{ return heroServerData.maxLevel; }
    }

    public bool isMaxLevel
    {
        get{ return level >= maxLevel; }
    }

    public int rarity
    {
        get{ return heroServerData.rarity; }
    }

    public int cost
    {
        get{ return heroServerData.cost; }
    }

    public int feedExp
    {
        get{ return heroServerData.feedExp; }
    }

    /// <summary>
    /// Acts as an XOR of the server flag and the local toggle. For example, server true with the
    /// toggle set reads false.
    /// </summary>
    public bool isFavourite
    {
        get
        {
            return isModifiedFavourited ? !heroServerData.favourite : heroServerData.favourite;
        }
    }

    public bool isHasTeam
    {
        get{ return heroServerData.hasTeam; }
    }

    public bool isAbleToUpgrade
    {
        get{ return heroServerData.maxLevel != 1; }
    }

    public DateTime getDate
    {
        get{ return heroServerData.getDateTime; }
    }

    public BattleDefine.CoinSize size
    {
        get{return heroServerData.size;}
    }

    public bool isLocked
    {
        get
        {
            return heroServerData.@lock;
        }
    }

    /// <summary>
    /// Favourites, heroes in a team and locked heroes all fail this check. CanAteForUpgrade and
    /// canBeBreak both require it.
    /// </summary>
    public bool isAbleToDisolve
    {
        get{ return !isFavourite && !isHasTeam && !isLocked; }
    }

    #endregion

    #region Atk/Def/Rcv
    
    /// <summary>
    /// Base stats grow by a global fraction per break. Example: increment 0.1 and breakedTimes 2
    /// give a factor of 1.2, so server hp 1000 becomes 1200 after flooring.
    /// </summary>
    public int baseHp
    {
        get{ return Mathf.FloorToInt(heroServerData.hp * breakBoosted); }
    }

    public int baseAtk
    {
        get{ return Mathf.FloorToInt(heroServerData.atk * breakBoosted); }
    }

    public int baseDef
    {
        get{ return Mathf.FloorToInt(heroServerData.def * breakBoosted); }
    }

    public int baseRcv
    {
        get{ return Mathf.FloorToInt(heroServerData.rcv * breakBoosted); }
    }

    public int boosted
    {
        get{ return heroServerData.boosted; }
    }

    /// <summary>
    /// Shared by the four base stats. It is 1.0 when breakedTimes is 0.
    /// </summary>
    private float breakBoosted
    {
        get{ return 1.0f + Game.runtimeData.breakAttritebuteIncrement * breakedTimes; }
    }

    public int boostHp
    {
        get{ return heroServerData.boostHp; }
    }

    public int boostAtk
    {
        get{ return heroServerData.boostAtk; }
    }

    public int boostDef
    {
        get{ return heroServerData.boostDef; }
    }

    public int boostRcv
    {
        get{ return heroServerData.boostRcv; }
    }

    /// <summary>
    /// All four per-stat caps read the same server maxBoost value.
    /// </summary>
    public int boostHpMax
    {
        get{ return heroServerData.maxBoost; }
    }

    public int boostAtkMax
    {
        get{ return heroServerData.maxBoost; }
    }

    public int boostDefMax
    {
        get{ return heroServerData.maxBoost; }
    }

    public int boostRcvMax
    {
        get{ return heroServerData.maxBoost; }
    }

    public int boostHpTimes
    {
        get{ return heroServerData.boostedHp; }
    }

    public int boostAtkTimes
    {
        get{ return heroServerData.boostedAtk; }
    }

    public int boostDefTimes
    {
        get{ return heroServerData.boostedDef; }
    }

    public int boostRcvTimes
    {
        get{ return heroServerData.boostedRcv; }
    }

    public bool isBoostHpMax
    {
        get{ return boostHpTimes >= boostHpMax; }
    }

    public bool isBoostAtkMax
    {
        get{ return boostAtkTimes >= boostAtkMax; }
    }

    public bool isBoostDefMax
    {
        get{ return boostDefTimes >= boostDefMax; }
    }

    public bool isBoostRcvMax
    {
        get{ return boostRcvTimes >= boostRcvMax; }
    }

    /// <summary>
    /// The four caps are equal, so this is 4 × maxBoost; for example, maxBoost 10 gives 40.
    /// </summary>
    public int totalBoostMax
    {
        get{ return boostHpMax + boostAtkMax + boostDefMax + boostRcvMax; }
    }

    public int totalBoosted
    {
        get{ return boostHpTimes + boostAtkTimes + boostDefTimes + boostRcvTimes; }
    }

    public bool isTotalBoostMax
    {
        get{ return totalBoosted >= totalBoostMax; }
    }
  
    /// <summary>
    /// Slot 1 is the first entry of equipments and slot 2 the second. Reading equipments triggers
    /// InitSkillData if needed.
    /// </summary>
    public bool haveEquipment1
    {
        get{ return equipments != null && equipments.Count > 0; }
    }
    public bool haveEquipment2
    {
        get{ return equipments != null && equipments.Count > 1; }
    }

    public UIEquipmentData equipment1
    {
        get{ return haveEquipment1 ? equipments[0] : null; }
    }

    public UIEquipmentData equipment2
    {
        get{ return haveEquipment2 ? equipments[1] : null; }
    }

    /// <summary>
    /// Each per-slot stat returns 0 for an empty slot, so the sums below need no checks of their
    /// own.
    /// </summary>
    public int equipment1Hp
    {
        get{ return haveEquipment1 ? equipments[0].modHp : 0; }
    }

    public int equipment1Atk
    {
        get{ return haveEquipment1 ? equipments[0].modAtk : 0; }
    }

    public int equipment1Def
    {
        get{ return haveEquipment1 ? equipments[0].modDef : 0; }
    }

    public int equipment1Rcv
    {
        get{ return haveEquipment1 ? equipments[0].modRcv : 0; }
    }

    public int equipment2Hp
    {
        get{ return haveEquipment2 ? equipments[1].modHp : 0; }
    }

    public int equipment2Atk
    {
        get{ return haveEquipment2 ? equipments[1].modAtk : 0; }
    }

    public int equipment2Def
    {
        get{ return haveEquipment2 ? equipments[1].modDef : 0; }
    }

    public int equipment2Rcv
    {
        get{ return haveEquipment2 ? equipments[1].modRcv : 0; }
    }

    public int equipmentsHp
    {
        get{ return equipment1Hp + equipment2Hp; }
    }

    public int equipmentsAtk
    {
        get{ return equipment1Atk + equipment2Atk; }
    }

    public int equipmentsDef
    {
        get{ return equipment1Def + equipment2Def; }
    }

    public int equipmentsRcv
    {
        get{ return equipment1Rcv + equipment2Rcv; }
    }

    /// <summary>
    /// The final stat is the break-scaled base plus boost points plus both equipment bonuses.
    /// Example: baseHp 1200, boostHp 30 and slot bonuses 50 and 0 give 1280.
    /// </summary>
    public int modHp
    {
        get{ return baseHp + boostHp + equipmentsHp; }
    }

    public int modAtk
    {
        get{ return baseAtk + boostAtk + equipmentsAtk; }
    }

    public int modDef
    {
        get{ return baseDef + boostDef + equipmentsDef; }
    }

    public int modRcv
    {
        get{ return baseRcv + boostRcv + equipmentsRcv; }
    }

    #endregion

    #region Element

    public Nature.Element element
    {
        get{ return heroServerData.element; }
    }

    #endregion
    
    #region Attack type

    public Coins.AttackType aoeType
    {
        get{ return heroServerData.aoeType; }
    }

    #endregion

    #region Race

    public Coins.Race race
    {
        get{ return heroServerData.race; }
    }

    #endregion

    #region Sprite
    
    public Sprite panelSprite
    {
        get{ return UIResource.GetRankBgSprite(rarity); }
    }
    
    public Sprite elementIconSprite
    {
        get{ return UIResource.GetHeroesElementIconSprite(heroServerData); }
    }

    #endregion

    #region Leader skill

    /// <summary>
    /// Rebuilds every skill and equipment collection from the record in one pass. The flag is set
    /// first, so the property reads during the rebuild do not recurse. A passive skill goes into
    /// the base, mod and passive lists. A leader or super skill replaces any earlier skill of that
    /// kind, so the last one wins. Null entries and skills of any other kind are dropped. Equipment
    /// skills are appended after the hero's passives, which fixes the order GetPassiveSkill sees.
    /// </summary>
    private void InitSkillData()
    {
        isInitedSkillData = true;

        _modSkills = new List<UISkillData>();
        _baseSkills = new List<UISkillData>();
        _passiveSkills = new List<UISkillData>();

        // Set through the private setters so a rebuild does not keep skills from an earlier
        // record.
        leaderSkill = null;
        superSkill = null;

        if(heroServerData.skills != null)
        {
            foreach(SkillSyncData data in heroServerData.skills)
            {
                if(data == null) continue;

                UISkillData skillData = new UISkillData(data);
                skillData.ownerType = UISkillData.OwnerType.HERO;
                
                if(skillData.isPassiveSkill) 
                {
                    _baseSkills.Add(skillData);
                    _modSkills.Add(skillData);
                    _passiveSkills.Add(skillData);
                }
                else if(skillData.isLeaderSkill) 
                {
                    leaderSkill = skillData;
                }
                else if(skillData.isSuperSkill) 
                {
                    superSkill = skillData;
                }
            }
        }

        _equipments = new List<UIEquipmentData>();
        _equipmentSkills = new List<UISkillData>();
        if(heroServerData.equips != null)
        {
            foreach(EquipBagSyncData data in heroServerData.equips)
            {
                if(data == null) continue;

                // Each equipment is built with the owning hero record. It is added to _equipments
                // whether or not it carries a skill.
                UIEquipmentData equipData = new UIEquipmentData(data, heroServerData);
                if(equipData.haveSkill)
                {
                    _equipmentSkills.Add(equipData.skillData);
                    _modSkills.Add(equipData.skillData);
                    _passiveSkills.Add(equipData.skillData);
                }
                _equipments.Add(equipData);
            }
        }
    }

    public bool haveLeaderSkill
    {
        get{ return leaderSkill != null; }
    }

    public string leaderSkillName
    {
        get{ return haveLeaderSkill ? leaderSkill.skillName : string.Empty; }
    }

    #endregion

    #region SuperSkill

    public bool haveSuperSkill
    {
        get{ return superSkill != null; }
    }

    public string superSkillName
    {
        get{ return haveSuperSkill ? superSkill.skillName : string.Empty; }
    }

    /// <summary>
    /// Returns -1 when there is no super skill, and isClean treats -1 as clean.
    /// </summary>
    public int superSkillLevel
    {
        get{ return haveSuperSkill ? superSkill.skillLevel : -1; }
    }

    public int superSkillMaxLevel
    {
        get{ return heroServerData.maxSkillLevel; }
    }

    /// <summary>
    /// Compares the server skill-level fields directly, not superSkill, so it gives an answer even
    /// when no super skill was parsed.
    /// </summary>
    public bool isSuperSkillMax
    {
        get{ return heroServerData.skillLevel >= heroServerData.maxSkillLevel; }
    }

    /// <summary>
    /// False for cards in GROUP_CANNOT_SKILLUP and for cards already at maxSkillLevel. canUpgrade
    /// tests the same group and also excludes cards whose maxLevel is 1.
    /// </summary>
    public bool canSkillUp
    {
        get { return !IsMatchFilterGroup(HeroFilter.GROUP_CANNOT_SKILLUP) && !isSuperSkillMax; }
    }

    public bool canBeSkillUp
    {
        get { return heroServerData.skillUp; }
    }

    public bool canUpgrade
    {
        get { return !IsMatchFilterGroup(HeroFilter.GROUP_CANNOT_SKILLUP) && maxLevel != 1; }
    }

    #endregion

    #region breaked

    /// <summary>
    /// A fixed cap of five breaks, used by isMaxBreaked and canBreak.
    /// </summary>
    public int maxBreakTimes
    {
        get{ return 5; }
    }

    public bool isMaxBreaked
    {
        get { return breakedTimes >= maxBreakTimes; }
    }

    public int breakedTimes
    {
        get{ return heroServerData.breaked; }
    }

    /// <summary>
    /// Requires four things: the hero is dissolvable, the server break flag is set, and both level
    /// and super skill are at max.
    /// </summary>
    public bool canBeBreak
    {
        get
        {
            return isAbleToDisolve && @break && isMaxLevel && isSuperSkillMax;
        }
    }

    /// <summary>
    /// All five conditions must hold: max level, maxed super skill, rarity 5 or more, fewer than
    /// five breaks, and canUpgrade. For example, rarity 4 fails whatever the rest of the state.
    /// </summary>
    public bool canBreak
    {
        get 
        { 
            return isMaxLevel 
                && isSuperSkillMax 
                && rarity >= 5
                && !isMaxBreaked 
                && canUpgrade;
        }
    }

    private bool @break
    {
        get { return heroServerData.@break; }
    }

    #endregion

    #region coin range

    public float attackRange1
    {
        get{ return heroServerData.parameters.aoeRange1; }
    }

    public float attackRange2
    {
        get{ return heroServerData.parameters.aoeRange2; }
    }

    #endregion

    #region skill level restore

    public bool mustSkillUp
    {
        get{ return heroServerData.parameters.skillUp; }
    }

    #endregion

    #region cleared

    /// <summary>
    /// True when there are no boosts, level is 1, and the super skill level is 1 or lower or
    /// absent.
    /// </summary>
    public bool isClean
    {
        get
        {
            return boosted == 0 
                && level <= 1
                && superSkillLevel <= 1;
        }
    }

    #endregion

    #region upgrade

    /// <summary>
    /// Computes the level and progress bar the hero would reach after eating the given heroes. It
    /// does not change either hero.
    /// </summary>
    public class UpgradePreviewData
    {
        public int totalFeedExp = 0;

        public int currentExp = 0;

        public int targetLevel = 0;

        public int targetBaseExp = 0;

        public int targetNextExp = 0;

        /// <summary>
        /// Total exp capped at the next level's threshold, so the previewed amount never passes the
        /// next level.
        /// </summary>
        public int targetFeedExp = 0;

        /// <summary>
        /// Progress from targetLevel toward the next level. It is 0 when the preview reaches
        /// maxLevel.
        /// </summary>
        public float targetExpPercentage = 0;

        public bool isLevelMax = false;
    
        /// <summary>
        /// Sums the element-adjusted feed exp, then climbs levels while the total reaches the next
        /// threshold. Trace: currentExp 100 plus feed 250 is 350. If level+1 needs 200, the level
        /// rises; if the one after needs 400, the loop stops. The bar is then (350-200)/(400-200) =
        /// 0.75.
        /// </summary>
        public UpgradePreviewData(UIHeroData heroData, List<UIHeroData> feedHeroDatas)
        {
            totalFeedExp = 0;
            foreach(UIHeroData data in feedHeroDatas)
            {
                totalFeedExp += heroData.GetFeedExp(data);
            }
            
            currentExp = heroData.currentExp;
            targetLevel = heroData.level;
            int maxLevel = heroData.maxLevel;

            int targetTotalExp = currentExp + totalFeedExp;
            // Starting at int.MinValue forces at least one threshold lookup, unless the hero is
            // already at maxLevel.
            int targetExp = int.MinValue;
            // The loop ends when a threshold exceeds the total or maxLevel is reached. If the
            // total exactly equals a threshold, the level rises and the loop stops, because the
            // total is no longer greater than targetExp.
            while(targetTotalExp > targetExp && targetLevel < maxLevel)
            {
                targetExp = DB.GetInstance().heroExp(heroData.cardID, targetLevel + 1);
                if(targetTotalExp >= targetExp) 
                {
                    targetLevel = targetLevel + 1;
                }
            }

            targetBaseExp = DB.GetInstance().heroExp(heroData.cardID, targetLevel);
            targetNextExp = DB.GetInstance().heroExp(heroData.cardID, targetLevel + 1);
            targetFeedExp = Mathf.Min(targetTotalExp, targetNextExp);
            isLevelMax = targetLevel >= maxLevel;

            if(!isLevelMax)
            {
                targetExpPercentage = (float)(targetFeedExp - targetBaseExp) 
                                    / (float)(targetNextExp - targetBaseExp);   

                // Equal base and next thresholds make the divisor zero. The resulting NaN or
                // infinity is replaced by a full bar.
                if(float.IsNaN(targetExpPercentage) || float.IsInfinity(targetExpPercentage))
                {
                    targetExpPercentage = 1.0f;
                }
            }
            else
            {
                targetExpPercentage = 0;
            }
        }
    }

    public UpgradePreviewData GetUpgradePreviewData(List<UIHeroData> feedHeroDatas)
    {
        return new UpgradePreviewData(this, feedHeroDatas);
    }

    /// <summary>
    /// The target must be dissolvable and in GROUP_EAT_FOR_UPGRADE. Below max level any such target
    /// qualifies; at max level only targets that also match RACE_STA do.
    /// </summary>
    public bool CanAteForUpgrade(UIHeroData eatTarget)
    {
        if(eatTarget.isAbleToDisolve && eatTarget.IsMatchFilterGroup(HeroFilter.GROUP_EAT_FOR_UPGRADE))
        {
            if(isMaxLevel)
            {
                if(eatTarget.IsMatchFilterGroup(HeroFilter.RACE_STA))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region upgradeBoost

    /// <summary>
    /// Stat points this hero grants as a boost material, read from the server parameters.
    /// </summary>
    public BagHeroes.Parameters.Boost boostUp
    {
        get{ return heroServerData.parameters.boost; }
    }

    public int boostUpHp
    {
        get{ return boostUp.hp; }
    }

    public int boostUpAtk
    {
        get{ return boostUp.atk; }
    }

    public int boostUpDef
    {
        get{ return boostUp.def; }
    }

    public int boostUpRcv
    {
        get{ return boostUp.rcv; }
    }

    /// <summary>
    /// Integer division turns points into boost steps: hp by 10, atk and def by 5, rcv by 3.
    /// Example: 25 hp points give 2 steps, and the remainder is dropped.
    /// </summary>
    public int boostUpHpTimes
    {
        get{ return boostUp.hp / 10; }
    }

    public int boostUpAtkTimes
    {
        get{ return boostUp.atk / 5; }
    }

    public int boostUpDefTimes
    {
        get{ return boostUp.def / 5; }
    }

    public int boostUpRcvTimes
    {
        get{ return boostUp.rcv / 3; }
    }

    /// <summary>
    /// Only STA-race heroes with positive points qualify. isBoostUpMaterial is true when any one
    /// stat qualifies.
    /// </summary>
    public bool isBoostUpHp
    {
        get{ return race == Coins.Race.STA && boostUpHp > 0; }
    }

    public bool isBoostUpAtk
    {
        get{ return race == Coins.Race.STA && boostUpAtk > 0; }
    }

    public bool isBoostUpDef
    {
        get{ return race == Coins.Race.STA && boostUpDef > 0; }
    }

    public bool isBoostUpRcv
    {
        get{ return race == Coins.Race.STA && boostUpRcv > 0; }
    }

    public bool isBoostUpMaterial
    {
        get{ return isBoostUpHp || isBoostUpAtk || isBoostUpDef || isBoostUpRcv; }
    }

    #endregion

    /// <summary>
    /// True for EXP-race heroes whose feedExp is positive.
    /// </summary>
    public bool isPowerUpMaterial
    {
        get{ return race == Coins.Race.EXP && feedExp > 0; }
    }

    /// <summary>
    /// A matching element earns 1.5 × the target's feedExp, truncated; for example, 101 becomes
    /// 151. UpgradePreviewData calls this once per fed hero.
    /// </summary>
    public int GetFeedExp(UIHeroData eatTarget)
    {
        if(element == eatTarget.element)
        {
            return (int)(eatTarget.feedExp * 1.5f);
        }
        
        return eatTarget.feedExp;
    }
    
    /// <summary>
    /// Describes a hero's build by card, level, super skill level and the two equipment hashes,
    /// ignoring bagID. An empty slot is written as 0, e.g. [101|30|2|[0]|[0]].
    /// </summary>
    public string GetHeroHash()
    {
        return string.Format("[{0}|{1}|{2}|[{3}]|[{4}]]", 
            cardID,
            level,
            superSkillLevel,
            haveEquipment1 ? equipment1.GetEquipmentHash() : "0",
            haveEquipment2 ? equipment2.GetEquipmentHash() : "0");
    }

    /// <summary>
    /// Builds a new instance around a BagHeroes made from the current record. The new instance
    /// computes its own lazy caches.
    /// </summary>
    public UIHeroData Clone()
    {
        return new UIHeroData(new BagHeroes(heroServerData));
    }

    /// <summary>
    /// Asks the server connection for the card at the given level, which defaults to 1.
    /// </summary>
    public static UIHeroData Create(int cardID, int level = 1)
    {
        return new UIHeroData(ServerConnection.GetInstance().GetHeroCard(cardID, level));
    }

    public static UIHeroData GetFromBag(int bagID)
    {
        return new UIHeroData(ServerConnection.GetInstance().GetHeroById(bagID));
    }
    
    /// <summary>
    /// Positions 0 and 1 map to the hero's own passives; positions 2 and up map to equipment
    /// skills, so index 3 returns equipmentSkills[1]. A position with no skill returns null.
    /// </summary>
    public UISkillData GetOrderedPassiveSkill(int index)
    {
        if(index < 2)
        {
            if(baseSkills.Count > index)
            {
                return baseSkills[index];
            }
        }
        else
        {
            index -= 2;
            if(index >= 0 && equipmentSkills.Count > index)
            {
                return equipmentSkills[index];
            }   
        }
        return null;
    }

    /// <summary>
    /// Indexes the combined list of hero passives followed by equipment skills. Indices past the
    /// end return null.
    /// </summary>
    public UISkillData GetPassiveSkill(int index)
    {
        if(passiveSkills.Count > index)
        {
            return passiveSkills[index];
        }
        return null;
    }
    
    /// <summary>
    /// Points the wrapper at a record and forces skill data to rebuild on the next read. The filter
    /// mask is taken from the static cache if the card was seen before; otherwise it is built and
    /// stored. The assignment must come first because the element, aoeType and race properties read
    /// heroServerData.
    /// </summary>
    private void BaseSetup(BagHeroes heroServerData)
    {
        this.heroServerData = heroServerData;
        
        isInitedSkillData = false;

        if(cachedHeroFilterDict.ContainsKey(cardID))
        {
            heroFilter = cachedHeroFilterDict[cardID];
        }
        else 
        {
            // Each group gets at most one bit, since every test compares against a single enum
            // value. A value not listed leaves that group empty.
            heroFilter = HeroFilter.NO;
        
            // element
            if (element == Nature.Element.WATER) heroFilter |= HeroFilter.ELEMENTS_WATER;
            if (element == Nature.Element.FIRE) heroFilter |= HeroFilter.ELEMENTS_FIRE;
            if (element == Nature.Element.WOOD) heroFilter |= HeroFilter.ELEMENTS_WOOD;
            if (element == Nature.Element.LIGHT) heroFilter |= HeroFilter.ELEMENTS_LIGHT;
            if (element == Nature.Element.DARK) heroFilter |= HeroFilter.ELEMENTS_DARK;

            // aoe type
            if (aoeType == Coins.AttackType.MELEE) heroFilter |= HeroFilter.AOE_MELEE;
            if (aoeType == Coins.AttackType.RANGE) heroFilter |= HeroFilter.AOE_RANGE;
            if (aoeType == Coins.AttackType.MAGE) heroFilter |= HeroFilter.AOE_MAGE;
            
            // race
            if (race == Coins.Race.MYTHICAL) heroFilter |= HeroFilter.RACE_MYTHICAL;
            if (race == Coins.Race.LEGEND) heroFilter |= HeroFilter.RACE_LEGEND;
            if (race == Coins.Race.HERO) heroFilter |= HeroFilter.RACE_HERO;
            if (race == Coins.Race.CHAOS) heroFilter |= HeroFilter.RACE_CHAOS;
            if (race == Coins.Race.GROUP) heroFilter |= HeroFilter.RACE_GROUP;
            if (race == Coins.Race.WILD) heroFilter |= HeroFilter.RACE_WILD;
            if (race == Coins.Race.EXP) heroFilter |= HeroFilter.RACE_EXP;
            if (race == Coins.Race.EVO) heroFilter |= HeroFilter.RACE_EVO;
            if (race == Coins.Race.STA) heroFilter |= HeroFilter.RACE_STA;
            if (race == Coins.Race.GOLD) heroFilter |= HeroFilter.RACE_GOLD;

            cachedHeroFilterDict.Add(cardID, heroFilter);
        }
    }

    /// <summary>
    /// True when the hero's mask shares at least one bit with the given mask.
    /// </summary>
    public bool IsMatchFilterGroup(HeroFilter filter)
    {
        return (int)(heroFilter & filter & filter) != 0;
    }

    /// <summary>
    /// In each of the element, race and attack type groups, the hero must share a bit with the
    /// request. A group the request leaves empty is widened to the whole group, so any hero passes
    /// it. Example: a request with only element bits accepts any race and attack type, but rejects
    /// heroes whose element bit is not among them.
    /// </summary>
    public bool IsMatchFilter(HeroFilter filters)
    {
        if((filters & HeroFilter.GROUP_ELEMENT) == 0)
        {
            filters |= HeroFilter.GROUP_ELEMENT;
        }

        if((filters & HeroFilter.GROUP_RACE) == 0)
        {
            filters |= HeroFilter.GROUP_RACE;
        }

        if((filters & HeroFilter.GROUP_AOE) == 0)
        {
            filters |= HeroFilter.GROUP_AOE;
        }

        if((heroFilter & HeroFilter.GROUP_ELEMENT & filters) == 0)
        {
            return false;
        }
        
        if((heroFilter & HeroFilter.GROUP_RACE & filters) == 0)
        {
            return false;
        }

        if((heroFilter & HeroFilter.GROUP_AOE & filters) == 0)
        {
            return false;
        }

        return true;
    }

    #region PowerUp
    
    public int currentExp
    {
        get { return heroServerData.exp; }
    }

    public int currentBaseExp
    {
        get 
        {
            if(!isInitedExpData)
            {
                InitExpData();
            }
            return _currentBaseExp; 
        }
    }

    public int currentMaxExp
    {
        get 
        {
            if(!isInitedExpData)
            {
                InitExpData();
            }
            return _currentMaxExp;
        }
    }

    /// <summary>
    /// Exp earned within the current level. The width of a max-level range is 0, because
    /// InitExpData makes both bounds equal there.
    /// </summary>
    public int thisLevelExp
    {
        get{ return currentExp - currentBaseExp; }
    }

    public int thisLevelMaxExp
    {
        get{ return currentMaxExp - currentBaseExp; }
    }

    /// <summary>
    /// Fraction of the level completed; a zero-width range gives a full bar. Example: base 200,
    /// next 400 and exp 300 give 0.5.
    /// </summary>
    public float expProgress
    {
        get{ return thisLevelMaxExp > 0 ? thisLevelExp / (float)thisLevelMaxExp : 1.0f; }
    }

    /// <summary>
    /// The flag is set before currentBaseExp is read, so that getter returns the value just stored
    /// instead of recursing. At max level both bounds are equal.
    /// </summary>
    private void InitExpData()
    {
        isInitedExpData = true;

        _currentBaseExp = DB.GetInstance().heroExp(cardID, level);
        _currentMaxExp = isMaxLevel ? currentBaseExp : DB.GetInstance().heroExp(cardID, level + 1);
    }

    #endregion

    public CardEvolutionSyncData evolutionData
    {
        get
        {
            if(!isInitedEvoData)
            {
                isInitedEvoData = true;
                if(Game.runtimeData.db.evolutionTable.dataDict.ContainsKey(cardID))
                {
                    __evolutionData = Game.runtimeData.db.evolutionTable.dataDict[cardID];
                }
            }
            return __evolutionData;
        }
    }

    /// <summary>
    /// Builds a fresh hero for the same card through Create, with the level clamped to 1 up to this
    /// hero's maxLevel.
    /// </summary>
    public UIHeroData GetHeroByLevel(int targetLevel)
    {
        return Create(heroServerData.cardID, Mathf.Clamp(targetLevel, 1, maxLevel));
    }

    /// <summary>
    /// Identifies this bag entry by cardID, bagID and each equipment as equipmentID:bagID. Example
    /// with no equipment: 101:55[|].
    /// </summary>
    public string GetHash()
    {
        string equipment1BagID = string.Empty;
        string equipment2BagID = string.Empty;

        if(haveEquipment1)
        {
            equipment1BagID = equipment1.equipmentID + ":" + equipment1.bagID;
        }

        if(haveEquipment2)
        {
            equipment2BagID = equipment2.equipmentID + ":" + equipment2.bagID;
        }

        return string.Format("{0}:{1}[{2}|{3}]", cardID, bagID, equipment1BagID, equipment2BagID);
    }

    #region equipment

    /// <summary>
    /// Writes the current equipment into the record before returning it, so the caller sees changes
    /// made through ClearEquipments.
    /// </summary>
    public BagHeroes GetAsServerHero()
    {
        RefreshEquipment();
        return heroServerData;
    }

    /// <summary>
    /// Replaces the record's equips with the server data of at most the first two equipments. It
    /// then reruns BaseSetup, which clears the skill flag, so the next read rebuilds the lists from
    /// the new equips.
    /// </summary>
    private void RefreshEquipment()
    {
        if(!isInitedSkillData)
        {
            InitSkillData();
        }
        heroServerData.equips = new List<EquipmentsServerData>();
        if(haveEquipment1)
        {
            heroServerData.equips.Add(equipment1.equipmentServerData);
        }
        if(haveEquipment2)
        {
            heroServerData.equips.Add(equipment2.equipmentServerData);
        }
        BaseSetup(heroServerData);
    }

    /// <summary>
    /// Initialising first matters. Otherwise RefreshEquipment would run InitSkillData after the
    /// list was emptied and refill it from the old record.
    /// </summary>
    public void ClearEquipments()
    {
        if(!isInitedSkillData)
        {
            InitSkillData();
        }
        _equipments = new List<UIEquipmentData>();
        RefreshEquipment();
    }

    #endregion

    #region break

    /// <summary>
    /// Increase in one stat per break, rounded to nearest, e.g. hp 1234 with increment 0.1 gives
    /// 123. It uses the raw server stat, not the break-scaled baseHp.
    /// </summary>
    public int GetBreakHpIncrement()
    {
        return Mathf.RoundToInt(heroServerData.hp * Game.runtimeData.breakAttritebuteIncrement);
    }

    public int GetBreakAtkIncrement()
    {
        return Mathf.RoundToInt(heroServerData.atk * Game.runtimeData.breakAttritebuteIncrement);
    }

    public int GetBreakDefIncrement()
    {
        return Mathf.RoundToInt(heroServerData.def * Game.runtimeData.breakAttritebuteIncrement);
    }

    public int GetBreakRcvIncrement()
    {
        return Mathf.RoundToInt(heroServerData.rcv * Game.runtimeData.breakAttritebuteIncrement);
    }

    /// <summary>
    /// The global per-break boost increment, counted once for each of the four stats.
    /// </summary>
    public int GetBreakBoostIncrement()
    {
        return Game.runtimeData.breakBoostIncrement * 4;
    }

    #endregion

    /// <summary>
    /// The price depends on this hero's level and the number of selected materials.
    /// </summary>
    public int GetPowerUpPrice(int selectedCount)
    {
        return UIResource.PowerUpPrice(level, selectedCount);
    }

    #region evolution

    public bool haveEvolution
    {
        get{ return evolutionData != null; }
    }

    /// <summary>
    /// Requires an evolution entry and a level at or above its requireLevel.
    /// </summary>
    public bool canEvolution
    {
        get{ return haveEvolution && level >= evolutionData.requireLevel; }
    }

    #endregion
}
