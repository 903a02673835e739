/*
 * Holds one boss's state as serializable public fields with no logic: five groups of six floats
 * suffixed 1 to 5, followed by flags, angle values, a range type and nested lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BossData
{
    /// <summary>
    /// Every group shares this layout of six zero-initialized floats, so adding a group means
    /// repeating all six fields.
    /// </summary>
    public float px1 = 0;
    public float py1 = 0;
    public float pz1 = 0;
    public float sx1 = 0;
    public float sy1 = 0;
    public float sz1 = 0;

    public float px2 = 0;
    public float py2 = 0;
    public float pz2 = 0;
    public float sx2 = 0;
    public float sy2 = 0;
    public float sz2 = 0;

    public float px3 = 0;
    public float py3 = 0;
    public float pz3 = 0;
    public float sx3 = 0;
    public float sy3 = 0;
    public float sz3 = 0;

    public float px4 = 0;
    public float py4 = 0;
    public float pz4 = 0;
    public float sx4 = 0;
    public float sy4 = 0;
    public float sz4 = 0;

    public float px5 = 0;
    public float py5 = 0;
    public float pz5 = 0;
    public float sx5 = 0;
    public float sy5 = 0;
    public float sz5 = 0;

    public bool range1;
    public bool range2;

    public bool rotateObjectGO;
    /// <summary>
    /// These angles have no initializers, so they start at zero on an instance made with new.
    /// </summary>
    public float rangeAngle;
    public float currentAngle;
    public float changeAngle;

    public bool aimAlpha;
    public bool canSkillStop;
    public bool skillLockHero;
    public bool skillLockBomb;
    public bool skillInCharge;

    /// <summary>
    /// When left unset, this holds the zero value of SuperSkillRangeType.
    /// </summary>
    public SuperSkillRangeType mRangeType;
    /// <summary>
    /// These lists, and the ones below, stay null unless assigned, so readers must check before
    /// use.
    /// </summary>
    public List<float> fList1;
    public List<float> fList2;
    public List<float> fList3;

    public int i1;
    public float f1;

    public bool b1;
    public bool b2;

    public List<MonsterMagicCircleData> mmcList;
    public List<FlowerLineData> flList;

    /// <summary>
    /// Lets a boss record nest CommonBossData entries, just as BattleObjectData does.
    /// </summary>
    public List<CommonBossData> cbList;
}
