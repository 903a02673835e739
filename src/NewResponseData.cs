/*
 * Declares the serializable shapes that JSON responses are read into with Unity's JsonUtility.
 * Several list classes extend SyncActionData. In each, GetSyncDB writes the whole object, meaning
 * every public and SerializeField field, to JSON. GetSyncDBUpdate parses a JSON string into a new
 * instance of the same class and returns it. IapRecordData adds lazy date conversion and lazy
 * translated text on top of its raw fields. The classes in the closing region form a tree for a
 * stage result: the root holds the stage, its areas, heroes, objectives, friend, monsters and
 * props, and these in turn hold equipment, skill and reward lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Declares no fields, so JsonUtility fills nothing into it and writes it as an empty object.
/// </summary>
[Serializable]
public class EquipmentLevelData
{
}

[Serializable]
public class EquipmentLevelList
{
    [SerializeField]
    public List<EquipmentLevelData> data;
}

[Serializable]
public class IApPurchaseData
{
    [SerializeField]
    public IApPurchaseContentData data;
}

[Serializable]
public class IApPurchaseContentData
{
}

[Serializable]
public class IapRecordData
{
    public IAPDataContent.IAPType type;
    public int iapPackageID;

    /// <summary>
    /// These fields are protected but marked SerializeField, so JsonUtility still reads and writes
    /// them. Code outside this class and its subclasses reaches the text only through the
    /// properties below.
    /// </summary>
    [SerializeField]
    protected string name;
    [SerializeField]
    protected string description;

    public string platform;
    public int diamond;
    public string param;

    /// <summary>
    /// Raw date strings; creditDateTime and expireDateTime convert them.
    /// </summary>
    [SerializeField]
    protected string creditDate;
    [SerializeField]
    protected string expireDate;

    /// <summary>
    /// Public caches for the converted dates. Setting either one to anything other than
    /// DateTime.MinValue stops the matching property from reading its string.
    /// </summary>
    public DateTime mCreditDate;
    public DateTime mExpireDate;
    public DateTime creditDateTime
    {
        get
        {
            // MinValue marks the cache as empty, so the string is converted once. If it converts
            // to MinValue, conversion repeats on every read.
            if (mCreditDate == DateTime.MinValue)
                mCreditDate = ExtensionMethods.GetConvertFromString(creditDate);
            return mCreditDate;
        }
    }

    public DateTime expireDateTime
    {
        get
        {
            if (mExpireDate == DateTime.MinValue)
                mExpireDate = ExtensionMethods.GetConvertFromString(expireDate);
            return mExpireDate;
        }
    }

    /// <summary>
    /// SetupString fills these four strings together. Because of hasSetupString, the first read of
    /// any of the four properties runs it once.
    /// </summary>
    string mTranslatedName;
    string mTranslatedDescription;
    string mOrigName;
    string mOrigDescription;
    bool hasSetupString = false;
    /// <summary>
    /// Fills all four text fields from the current name and description. Calling it again
    /// recomputes them, which is the only way to refresh them after the first read.
    /// </summary>
    public void SetupString()
    {
        mTranslatedName = StringDefine.Translate(name);
        mOrigName = StringDefine.TranslateOriginal(name);
        mTranslatedDescription = StringDefine.Translate(description);
        mOrigDescription = StringDefine.TranslateOriginal(description);
        hasSetupString = true;
    }

    public string translatedName
    {
        get
        {
            if (!hasSetupString)
                SetupString();
            return mTranslatedName;
        }
    }

    public string translatedDescription
    {
        get
        {
            if (!hasSetupString)
                SetupString();
            return mTranslatedDescription;
        }
    }

    public string origName
    {
        get
        {
            if (!hasSetupString)
                SetupString();
            return mOrigName;
        }
    }

    public string origDescription
    {
        get
        {
            if (!hasSetupString)
                SetupString();
            return mOrigDescription;
        }
    }
}

[Serializable]
public class IapRecordList : SyncActionData
{
    [SerializeField]
    public List<IapRecordData> iapReward;
    [SerializeField]
    public List<IapRecordData> data;
    [SerializeField]
    public List<IapRecordData> insertData;
    [SerializeField]
    public List<IapRecordData> updateData;
    [SerializeField]
    public List<IapRecordData> deleteData;

    /// <summary>
    /// Serializes iapReward along with the four sync lists, since all of them are public fields.
    /// </summary>
    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        // Returns a new list parsed from oldDataString; this instance's own lists play no part.
        IapRecordList newData = JsonUtility.FromJson<IapRecordList>(oldDataString);
        return newData;
    }
}

[Serializable]
public class NewEquipmentsList
{
    [SerializeField]
    public List<EquipBagSyncData> data;
}

[Serializable]
public class NewHeroesList
{
    [SerializeField]
    public List<BagHeroes> data;
}

[Serializable]
public class PlayerPrefData
{
}

[Serializable]
public class PlayerPrefList
{
    [SerializeField]
    public List<PlayerPrefData> data;
}

[Serializable]
public class UserItemUseData
{
    /// <summary>
    /// One entry per reward type and amount. UserSkillUpList holds entries of this same type.
    /// </summary>
    public Stage.RewardType type;
    public int amount;
}

[Serializable]
public class UserItemUseList : SyncActionData
{
    [SerializeField]
    public List<UserItemUseData> data;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        // Follows the same pattern as IapRecordList: a new object is parsed from the string and
        // returned in place of this one.
        UserItemUseList newData = JsonUtility.FromJson<UserItemUseList>(oldDataString);
        return newData;
    }
}

[Serializable]
public class UserSkillUpData
{
}

[Serializable]
public class UserSkillUpList
{
    [SerializeField]
    public List<UserItemUseData> data;
}

[Serializable]
public class UserStageRankRewardSyncData
{
    /// <summary>
    /// A new instance holds -1, not 0, until an ID is assigned or read from JSON.
    /// </summary>
    public int stageRankRewardID = -1;
    public bool collected;
}

[Serializable]
public class UserStageRankRewardSyncList : SyncActionData
{
    /// <summary>
    /// JsonUtility serializes public fields without SerializeField, so these four lists appear in
    /// GetSyncDB output just like the attributed lists elsewhere.
    /// </summary>
    public List<UserStageRankRewardSyncData> data;
    public List<UserStageRankRewardSyncData> insertData;
    public List<UserStageRankRewardSyncData> updateData;
    public List<UserStageRankRewardSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        UserStageRankRewardSyncList newData = JsonUtility.FromJson<UserStageRankRewardSyncList>(oldDataString);
        return newData;
    }
}

#region 데스트리뷰전용
[Serializable]
public class DLCReturnData
{
    /// <summary>
    /// Plain response body with no behavior. A JSON key that is absent leaves its field at the type
    /// default.
    /// </summary>
    public int packID;
    public string platform;
}

[Serializable]
public class ErrorReturnData
{
    public int code;
    public string message;
}

[Serializable]
public class LastResultReturnData
{
    /// <summary>
    /// stage and stageFriend are single objects; every other member except clientVersion is a list.
    /// </summary>
    [SerializeField]
    public LastResultStage stage;
    [SerializeField]
    public List<LastResultStageArea> stageArea;
    [SerializeField]
    public List<LastResultStageHero> stageHero;
    public string clientVersion;
    [SerializeField]
    public List<LastResultStageObjective> stageObjective;
    [SerializeField]
    public LastResultStageFriend stageFriend;
    [SerializeField]
    public List<LastResultStageMonster> stageMonster;
    /// <summary>
    /// Unlike the lists above it, stageProps has no SerializeField attribute, but as a public field
    /// it is serialized all the same.
    /// </summary>
    public List<LastResultStageProps> stageProps;
}

[Serializable]
public class LastResultStage
{
    public int worldID;
    public int worldType;
    public string worldName;
    public string worldDesc;
    public int chapterID;
    public string chapterName;
    public int stageID;
    public int stageNo;
    public string stageName;
    public string stageDesc;
    public string prefab;
    public int sizeX;
    public int sizeY;
    public int energy;
    public int times;
    public int timesRefresh;
    public int timesCurrency;
    public int money;
    public int exp;
    public int wave;
    public string feature1;
    public string feature2;
    public string feature3;
    public string feature4;
    public string story;
    public string param;
    public int userStageID;
}

[Serializable]
public class LastResultStageArea
{
    public int stageAreaID;
    public int type;
    public float x;
    public float y;
    public double z;
    public float radius;
    public int turn;
    public float value;
    public float range;
    public System.Object prefab;
    public int groupID;
    public int percentage;
    public string param;
}

[Serializable]
public class LastResultSkill
{
    public int skillID;
    public int type;
    public string name;
    public string description;
    public string param;
    public int level;
    public float cd;
}

[Serializable]
public class LastResultEquipment
{
    public int equipmentID;
    public int equipmentNo;
    public string name;
    public string description;
    public int level;
    public int rarity;
    public int hp;
    public int atk;
    public int def;
    public int rcv;
    public int critical;
    public int favouriteEquip;
    public string param;
    public string getDate;
    [SerializeField]
    public LastResultSkill skill; // single
}

[Serializable]
public class LastResultStageHero
{
    public int teamID;
    public int bagID;
    public int stageHeroID;
    public int heroNo;
    public int isLeader;
    public int cardID;
    public int cardNo;
    public int element;
    public int race;
    public string name;
    public string description;
    public int level;
    public int maxLevel;
    public int exp;
    public int skillLevel;
    public int maxSkillLevel;
    public int aoeType;
    public string param;
    public int baseID;
    public int hp;
    public int atk;
    public int def;
    public int rcv;
    public int maxBoost;
    public int boostedHp;
    public int boostedAtk;
    public int boostedDef;
    public int boostedRcv;
    public int boostHp;
    public int boostAtk;
    public int boostDef;
    public int boostRcv;
    public int cost;
    public int size;
    public float x;
    public double y;
    public string prefab;
    public string teamParam;
    /// <summary>
    /// Each hero carries its own equipment and skill lists, built from the same LastResultEquipment
    /// and LastResultSkill types that the friend uses.
    /// </summary>
    [SerializeField]
    public List<LastResultEquipment> equipment;
    [SerializeField]
    public List<LastResultSkill> skill;
}

[Serializable]
public class LastResultStageObjective
{
    public int stageObjectiveID;
    public int type;
    public int value;
    public int value2;
    public int isMain;
    public string name;
    public string description;
    public string param;
}

[Serializable]
public class LastResultStageFriend
{
    public int userID;
    public int cardID;
    public int cardNo;
    public int element;
    public int cost;
    public int race;
    public string name;
    public string description;
    public int level;
    public int maxLevel;
    public int skillLevel;
    public int maxSkillLevel;
    public int aoeType;
    public int hp;
    public int atk;
    public int def;
    public int rcv;
    public int maxBoost;
    public int boostedHp;
    public int boostedAtk;
    public int boostedDef;
    public int boostedRcv;
    public int boostHp;
    public int boostAtk;
    public int boostDef;
    public int boostRcv;
    public int size;
    public float x;
    public double y;
    public string prefab;
    public string param;
    public string baseID;
    public int isFriend;
    [SerializeField]
    public List<LastResultEquipment> equipment;
    [SerializeField]
    public List<LastResultSkill> skill;
}

[Serializable]
public class LastResultReward
{
    public int stageMonsterRewardID;
    public int rewardID;
    public string name;
    public string description;
    public int type;
    public int value;
    public string param;
}

[Serializable]
public class LastResultStageMonster
{
    public int stageMonsterID;
    public int waveNo;
    public int monsterID;
    public int monsterNo;
    public int element;
    public int size;
    public string name;
    public string description;
    public int hp;
    public int atk;
    public int def;
    public int rcv;
    public int aoeType;
    public double maxCD;
    public string monsterParam;
    public int movement;
    public int isBoss;
    public float x;
    public float y;
    public int type;
    public int stageCameraID;
    public string prefab;
    [SerializeField]
    public List<LastResultReward> reward;
    public List<LastResultSkill> skill;
    public int rarity;
}

[Serializable]
public class LastResultStageProps
{
    public int stagePropsID;
    public int type;
    public float x;
    public float y;
    public string prefab;
    public string param;
    /// <summary>
    /// Reward list with the same LastResultReward shape that monsters use.
    /// </summary>
    [SerializeField]
    public List<LastResultReward> reward;

}
#endregion
