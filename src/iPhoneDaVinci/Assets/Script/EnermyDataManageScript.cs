/*
 * Plain serializable records with public fields and no methods, describing enemies and the
 * per-stage wind, bomb, spiked, thurder and ghost settings. They nest: an enemy record holds an
 * attack range, active and passive skills, rewards and a spawn point, while
 * StageParamServerDataData groups the stage-level records.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class EnermyServerDataData
{
	public int mId;
	public float mHp;
	public int mDef;
	public int mAttack;
	public int mRecover;
	public float mCooldown;
	public float mMovement;
	public float mSize;
	public string mPrefab;
	public int mAttackType;
	public EnermyAttackRangeServerDataData mAttackRange;
	public float mSkillCD;
	public float mDetectRange;
	public int mMonsterAI;
	public int mElement;
  public int mCameraID;
  public int mMonsterID;
	public SkillServerDataData mActiveSkill;
  /// <summary>
  /// List fields here start empty, but single nested records such as mActiveSkill, mAttackRange and
  /// mSpawnpoint, and the mParam dictionary, start null until filled.
  /// </summary>
  public List<SkillServerDataData> mPassiveSkill = new List<SkillServerDataData>();
	public List<RewardServerDataData> mRewardList = new List<RewardServerDataData>();
	public SpawnpointServerDataData mSpawnpoint;
	public bool mIsBoss;
	public int mMonsterNo;
	public Dictionary<string, object> mParam;
	public int mRarity;
}

[Serializable]
public class BattleHeroParamServerDataData
{
	public float mAoeRange1;
	public float mAoeRange2;
}

[Serializable]
public class StageParamServerDataData
{
	public WindServerDataData wind;
	public BombServerDataData bomb;
	public SpikedServerDataData spiked; 
	public ThurderServerDataData thurder;
  public string rankingObjective;
  /// <summary>
  /// Unlike the enemy lists, ghostList is not initialised and stays null until assigned.
  /// </summary>
  public List<GhostServerDataData> ghostList;
}

[Serializable]
public class RewardParamServerDataData
{
	public int mLevel;
}

[Serializable]
public class EnermyAttackRangeServerDataData
{
	public int mAttackType;
	public float mAttackRange;
	public float mRange1;
	public float mRange2;
	public float mAngle;
	/// <summary>
	/// The four line vectors are created up front, so a new range record never has null lines.
	/// </summary>
	public VectorData mLine1 = new VectorData();
	public VectorData mLine2 = new VectorData();
	public VectorData mLine3 = new VectorData();
	public VectorData mLine4 = new VectorData();
}

[Serializable]
public class SpawnpointServerDataData
{
	public int mType;
	public VectorData mPosition = new VectorData();
}

[Serializable]
public class WindServerDataData
{
	public float x;
	public float y;
	public int round;
}

[Serializable]
public class BombServerDataData
{
	public float atk;
	public float range;
	public int round;
}

[Serializable]
public class SpikedServerDataData
{
	public float damage;
  public bool isAlwaysShow;
}

[Serializable]
public class ThurderServerDataData
{
	public float damage;
}

/// <summary>
/// Repeats a subset of the enemy fields under lowerCamel names, with spawnpoint as a bare vector
/// rather than a spawn point record; passiveSkill and attackRange start null.
/// </summary>
[Serializable]
public class GhostServerDataData
{
  public float detectRange;
  public float cooldown;
  public int attack;
  public int attackType;
  public EnermyAttackRangeServerDataData attackRange;
  public int element;
  public float size;
  public int monsterNo;
  public float movement;
  public int monsterAI;
  public List<SkillServerDataData> passiveSkill;
  public VectorData spawnpoint;
}
