/*
 * Holds the state of one battle object as public fields with no behaviour, so that the
 * System.Serializable attribute lets Unity's serializer write and restore it as a whole. Scalar
 * fields come first, then the numbered cf slots, then lists that nest records of other types.
 * Nothing in the class reads or checks these values, so the code that builds an instance decides
 * which fields are filled.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BattleObjectData
{
    /// <summary>
    /// Starts false, so an instance made with new reads as not active until its creator sets the
    /// flag.
    /// </summary>
    public bool active = false;
    public float x = 0;
    public float y = 0;
    public float sx = 0;
    public float sy = 0;

    /// <summary>
    /// These three floats and mHP start at zero, so a fresh instance cannot be told apart from one
    /// that stored zeros.
    /// </summary>
    public float mWhereIDiedX = 0;
    public float mWhereIDiedY = 0;
    public float mWhereIDiedZ = 0;
    public float mHP = 0;

    public bool mSurival;

    public float mCoinStatuFriction = 0.0f;

    public bool lockStatus = false;
    public bool lockStatus2 = false;
    public bool inAim = false;
    public int id = 0;
    public int wave = 0;


    /// <summary>
    /// The cf fields are numbered slots whose meaning comes only from the code that fills them.
    /// Their float, bool and int types must stay in step with that code, because changing a slot's
    /// type changes what the serializer writes for it.
    /// </summary>
    public float cf1;
    public float cf2;
    public float cf3;
    public float cf4;
    public float cf5;
    public float cf6;
    public float cf7;
    public float cf8;
    public float cf9;
    public float cf10;
    public float cf11;
    public float cf12;
    public float cf13;
    public float cf14;
    public float cf15;
    public float cf16;
    public float cf17;
    public float cf18;
    public float cf19;
    public float cf20;
    public float cf22;
    public float cf23;
    public float cf24;
    public float cf25;
    public float cf26;
    public float cf27;
    public float cf28;
    public float cf29;
    public float cf30;
    public float cf31;
    public float cf32;
    public float cf33;
    public float cf34;
    public float cf35;
    public float cf36;
    public float cf37;
    public float cf38;
    public float cf39;
    public float cf40;
    public float cf41;
    public float cf42;
    public float cf43;
    public float cf44;
    public float cf45;
    public float cf46;
    public float cf47;
    public float cf48;
    public float cf49;
    public float cf50;
    public float cf51;
    public float cf53;
    public float cf54;
    public float cf55;
    public float cf56;
    public float cf57;
    public float cf58;
    public float cf59;
    public float cf60;
    public float cf61;
    public float cf62;
    public float cf63;
    public bool cf64;
    public float cf65;
    public float cf66;
    public float cf67;
    public float cf68;
    public bool cf69;
    public bool cf70;
    public float cf71;
    public bool cf72;
    public float cf73;
    public float cf74;
    /// <summary>
    /// With no initializer, this list is null on an instance made with new, so code that adds to it
    /// must create it first. The same holds for every list below.
    /// </summary>
    public List<float> blocknumArray;

    public float cf75;
    public float cf76;
    public float cf77;

    public int cf78;
    public int cf79;
    public int cf80;
    public int cf81;

    public int CharaterData = 0;
    public bool spawned;
    public bool spawned2;

    public List<float> cfList1;
    public List<float> cfList2;

    /// <summary>
    /// Each list holds records of its own type, so one instance can carry data for several kinds of
    /// object at once.
    /// </summary>
    public List<CoinsStatusData> status;
    public List<HiddenCoinValueData> hiddenCoinValue;
    public List<BombData> bombData;
    public List<SummonData> summonData;
    public List<HeroData> heroData;
    public List<MonsterData> monsterData;
    public List<SpawnMonsterData> spawnMonsterData;
    public List<BossData> bossData;
    public List<CommonBossData> commonBossData;
}
