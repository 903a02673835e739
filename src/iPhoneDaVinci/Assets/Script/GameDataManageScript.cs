/*
 * Plain serializable records with public fields and no methods for one stage's data. GameDataData
 * is the root: it holds StageInfoData, waves with their enemy lists, prop and functional area
 * spawn points, battle heroes, objectives, limits, friend ids and the GlobalDataSerializeData
 * progress record. Heroes and equipment nest skill records, and StageInfoData reaches the stage
 * parameters through theParams. Obsolete-member warnings (CS0618) are silenced from the wave
 * record to the end of the file.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class GameDataData
{
	/// <summary>
	/// mStageInfo and mGlobalData start null while every list here starts empty, so readers need a
	/// null check only for the single records.
	/// </summary>
	public StageInfoData mStageInfo;
	public List<WaveServerDataData> mWaves = new List<WaveServerDataData>();
	public List<PropsServerDataData> mPropsSpawnpoint = new List<PropsServerDataData>();
	public List<FunctionalAreaServerDataData> mFunctionalAreaSpawnpoint = new List<FunctionalAreaServerDataData>();
	public List<BattleHeroServerDataData> mHeroesList = new List<BattleHeroServerDataData>();
	public List<StageObjectiveServerDataData> mObjective = new List<StageObjectiveServerDataData>();
	public List<StageLimitServerDataData> mLimitList = new List<StageLimitServerDataData>();
	public int mFriendUserID;
	public int mFriendTeamID;
	public bool mFriendIsFriend;
	public GlobalDataSerializeData mGlobalData;
}

#pragma warning disable 618

[Serializable]
public class WaveServerDataData
{
	/// <summary>
	/// Each wave carries its own enemy list; mTurns and mType belong to the wave as a whole.
	/// </summary>
	public List<EnermyServerDataData> mEnermyList = new List<EnermyServerDataData>();
	public int mTurns;
  public int mType;
}

[Serializable]
public class PropsServerDataData
{
  public float x;
  public float y;
  public int type;
  /// <summary>
  /// reward and param are not initialised, so a prop without them holds null rather than an empty
  /// collection.
  /// </summary>
  public List<RewardServerDataData> reward;
  public Dictionary<string, object> param;
  public string prefab;
}

[Serializable]
public class FunctionalAreaServerDataData
{
  public int mType;
  public float mRadius;
  public int mAffectTurns;
  public float mValue;
  /// <summary>
  /// The position is created up front, so a new functional area record never has a null position.
  /// </summary>
  public VectorData mPosition = new VectorData();
  public float mRangeAdjustment;
  public int mGroupID;
  public float mPercentage;
  public int mId;
  public string mParam;
}

[Serializable]
public class BattleHeroServerDataData
{
	public int mStageHeroID;
	public int mHeroNo;
	public bool mIsLeader;
	public int mBagID;
	public int mCardID;
	public int mCardNo;
	public int mElement;
	public string mName;
	public string mDescription;
	public int mLevel;
	public int mExp;
	public int mSkillLevel;
	public int mAoeType;
	/// <summary>
	/// mParam, mTeamParam, mSuperSkill and mCaptainSkill start null, while mPos, mPassiveskill and
	/// mEquipments start as empty lists.
	/// </summary>
	public BattleHeroParamServerDataData mParam;
	public BattleHeroTeamParamServerData mTeamParam;
	public int mHp;
	public int mAtk;
	public int mDef;
	public int mRcv;
	public float mSize;
	/// <summary>
	/// Position entries pair a map id with coordinates, separate from the single mX, mY pair
	/// further down.
	/// </summary>
	public List<HeroPositionServerDataData> mPos = new List<HeroPositionServerDataData>();
	public List<SkillServerDataData> mPassiveskill = new List<SkillServerDataData>();
	public List<EquipmentsServerDataData> mEquipments = new List<EquipmentsServerDataData>();
	public float mX;
	public float mY;
	public int mRace;
	public SkillServerDataData mSuperSkill;
	public SkillServerDataData mCaptainSkill;
	public string mPrefab;
	public int mTeamID;
}

[Serializable]
public class HeroPositionServerDataData
{
	public int mMapID;
	public float mX;
	public float mY;
}

[Serializable]
public class StageInfoData
{
	public int worldID;
	public int worldType;
	public int chapterID;
	public int stageID;
	public int stageNo;
	public int userStageID;
	public string worldName;
	public string chapterName;
	public string stageName;
	public string stageDesc;
	public string prefabName;
	public int wave;
	public string story;
	public bool playStoryBattleEnd;
	public VectorData size = new VectorData();
	public int money;
	public int exp;
	/// <summary>
	/// Links to the stage parameter record and stays null until assigned, while size and tutorials
	/// are created up front.
	/// </summary>
	public StageParamServerDataData theParams;
	public List<int> tutorials = new List<int>();
}

[Serializable]
public class StageObjectiveServerDataData
{
	public int mStageObjectiveID;
	public int mType;
	public string mName;
	public string mDescription;
	public bool mIsMain;
	public int mValue1;
	public int mValue2;
	public int mStatus;
}

[Serializable]
public class StageRestrictServerDataData
{
	public int mType;
	/// <summary>
	/// Starts null, unlike most list fields in these records.
	/// </summary>
	public List<int> mValues;
}

[Serializable]
public class StageLimitServerDataData
{
  public float mStageLimitID;
  public int mType;
  public float mValue;
}

[Serializable]
public class RewardServerDataData
{
	public int mRewardID;
	/// <summary>
	/// Starts null until filled; the other reward fields are plain values.
	/// </summary>
	public RewardParamServerDataData mParam;
	public int mRewardType;
	public int mValue;
	public string mName;
	public string mDescription;
	public int mStageDropID;
	public int mStageID;
	public int mGetType;
}

[Serializable]
public class SkillServerDataData
{
	public int mSkillID;
	public int mType;
	public string mName;
	public string mDescription;
	public string mParam;
	public int mLevel;
	public int mCd;
}

/// <summary>
/// Holds SP counts, effect keys, angle values and transform and vector records; the records are all
/// created up front, so none starts null.
/// </summary>
[Serializable]
public class SuperSkillsData
{
  public int mMaxSP;
  public int mCurrentSP;
  public string chargeEffectKey;
  public string skillEffectKey;
  public TransformData rotateObject = new TransformData();
  public TransformData rotateObject2 = new TransformData();
  public float rangeAngle;
  public float rangeDistance;
  public float changeAngle;
  public float touchRotate;
  public float lastRotate;
  public float setRotate;
  public float newAngle;
  public TransformData displayObject = new TransformData();
  public VectorData uv1List = new VectorData();
  public VectorData uv2List = new VectorData();
}

[Serializable]
public class EquipmentsServerDataData
{
	public int mEquipBagID;
	public int mEquipmentID;
	public int mEquipmentNo;
	public string mName;
	public string mDescription;
	public int mHp;
	public int mDef;
	public int mAtk;
	public int mRcv;
	public SkillServerDataData mSkill;
	public int mSellPrice;
	public int mResourceID;
	public int mType;
	public int mValue;
	public string mParam;
	public bool mIsFavourite;
	public bool mIsEquipped;
	public int mRarity;
	public int mLevel;
	public int mCritical;
	public int mTeamOrder;
	/// <summary>
	/// A System.DateTime field, the only date value among these records.
	/// </summary>
	public System.DateTime mGetDate;
	public int mMaxLevel;
	public bool mHadEquip;
	public int mMinLevel;
	public bool mIsWildCard;
	/// <summary>
	/// mCards starts as an empty list of ints, while mSkill above starts null.
	/// </summary>
	public List<int> mCards = new List<int>();
	public string mOrigName;
	public string mOrigDescription;
}
