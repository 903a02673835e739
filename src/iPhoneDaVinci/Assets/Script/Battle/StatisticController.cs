/*
 * Keeps battle statistics in one persistent component. Named integer or float counters live in
 * battleStat, and named per-type counters live in battleStat_landOnCircle. Callers reach it
 * through GetInstance, which reuses a scene object or creates one. Awake marks it to survive scene
 * loads, so counts carry over until ClearBattleStat empties both dictionaries. Setters box values
 * as obscured types from the anti-cheat library, getters unbox them and return 0 for absent names,
 * and WriteData and LoadData convert both dictionaries to and from StatisticControllerData.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Flattened form of the controller's two dictionaries as lists of key/value records, produced by
/// WriteData and read by LoadData.
/// </summary>
[Serializable]
public class StatisticControllerData
{
  public List<DictStringObjectData> battleStat = new List<DictStringObjectData>();
  public List<DictstringCustomLandOnCircleStatDataData> battleStat_landOnCircle = new List<DictstringCustomLandOnCircleStatDataData>();
}

public class StatisticController : MonoBehaviour
{
  /// <summary>
  /// Cached instance set by GetInstance; Awake does not set it, so a controller placed in a scene
  /// is cached only on the first GetInstance call.
  /// </summary>
  public static StatisticController me;
  /// <summary>
  /// Values are boxed ObscuredInt, or ObscuredFloat when written by the float SetMaxBattleStat. A
  /// name must keep one of those types, since the int methods unbox as ObscuredInt, and unboxing a
  /// boxed ObscuredFloat that way throws InvalidCastException.
  /// </summary>
  private Dictionary<string, object> battleStat = new Dictionary<string, object>();
  private Dictionary<string, CustomLandOnCircleStat> battleStat_landOnCircle = new Dictionary<string, CustomLandOnCircleStat>();

  /// <summary>
  /// Builds new record lists on each call. battleStat values are handed over as the same boxed
  /// objects, while each land-on-circle entry is converted through its own WriteData.
  /// </summary>
  public virtual StatisticControllerData WriteData()
  {
    StatisticControllerData statisticControllerData = new StatisticControllerData();
    foreach (KeyValuePair<string, object> keyValuePair in this.battleStat)
    {
      DictStringObjectData dictStringObjectData = new DictStringObjectData();
      dictStringObjectData.key = keyValuePair.Key;
      dictStringObjectData.value = keyValuePair.Value;
      statisticControllerData.battleStat.Add(dictStringObjectData);
    }

    foreach (KeyValuePair<string, CustomLandOnCircleStat> keyValuePair in this.battleStat_landOnCircle)
    {
      DictstringCustomLandOnCircleStatDataData dictstringCustomLandOnCircleStatDataData = new DictstringCustomLandOnCircleStatDataData();
      dictstringCustomLandOnCircleStatDataData.key = keyValuePair.Key;
      dictstringCustomLandOnCircleStatDataData.value = keyValuePair.Value.WriteData();
      statisticControllerData.battleStat_landOnCircle.Add(dictstringCustomLandOnCircleStatDataData);
    }

    return statisticControllerData;
  }

  public virtual void LoadData(StatisticControllerData data)
  {
    // Null data is a no-op and leaves the current stats as they are.
    if (data == null)
      return;
    // Merges rather than replaces, so names absent from data keep their values: current {a:1, b:2}
    // loaded with {b:5, c:3} gives {a:1, b:5, c:3}.
    foreach (DictStringObjectData dictStringObjectData in data.battleStat)
    {
      if (this.battleStat.ContainsKey(dictStringObjectData.key))
        this.battleStat[dictStringObjectData.key] = dictStringObjectData.value;
      else
        this.battleStat.Add(dictStringObjectData.key, dictStringObjectData.value);
    }
    foreach (DictstringCustomLandOnCircleStatDataData landOnCircleStatDataData in data.battleStat_landOnCircle)
    {
      // Each loaded entry is rebuilt as a fresh object and replaces any existing entry for that
      // key as a whole, instead of merging per type.
      CustomLandOnCircleStat customLandOnCircleStat = new CustomLandOnCircleStat();
      customLandOnCircleStat.LoadData(landOnCircleStatDataData.value);
      Debug.Log((object) landOnCircleStatDataData.key);
      if (this.battleStat_landOnCircle.ContainsKey(landOnCircleStatDataData.key))
        this.battleStat_landOnCircle[landOnCircleStatDataData.key] = customLandOnCircleStat;
      else
        this.battleStat_landOnCircle.Add(landOnCircleStatDataData.key, customLandOnCircleStat);
    }
  }

  public static StatisticController GetInstance()
  {
    // The cast makes the comparison use Unity's equality, which also treats a destroyed component
    // as null, so after DestroyMe a later call looks again instead of returning the destroyed one.
    if ((UnityEngine.Object) StatisticController.me == (UnityEngine.Object) null)
    {
      StatisticController statisticController = UnityEngine.Object.FindObjectOfType<StatisticController>();
      if ((UnityEngine.Object) statisticController != (UnityEngine.Object) null)
        StatisticController.me = statisticController;
      else
        StatisticController.me = new GameObject("StatisticController").AddComponent<StatisticController>();
    }
    return StatisticController.me;
  }

  public static void DestroyMe()
  {
    // Destroys only the component held in me, not the GameObject it sits on.
    UnityEngine.Object.Destroy((UnityEngine.Object) StatisticController.me);
  }

  private void Awake()
  {
    // Keeps the controller and its stats across scene loads; only ClearBattleStat resets them.
    UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object) this.gameObject);
  }

  /// <summary>
  /// Overwrites unconditionally, unlike SetMaxBattleStat.
  /// </summary>
  public void SetBattleStat(string StatName, int theNumber)
  {
    if (this.battleStat.ContainsKey(StatName))
      this.battleStat[StatName] = (object) (ObscuredInt) theNumber;
    else
      this.battleStat.Add(StatName, (object) (ObscuredInt) theNumber);
  }

  public void SetMaxBattleStat(string StatName, int theNumber)
  {
    if (this.battleStat.ContainsKey(StatName))
    {
      // Keeps the larger value: with 5 stored, passing 3 or 5 leaves 5, and passing 8 stores 8. A
      // name not yet present takes theNumber whatever its size.
      if (theNumber <= (int) (ObscuredInt) this.battleStat[StatName])
        return;
      this.battleStat[StatName] = (object) (ObscuredInt) theNumber;
    }
    else
      this.battleStat.Add(StatName, (object) (ObscuredInt) theNumber);
  }

  public void AddToBattleStat(string StatName, int theNumber = 1)
  {
    // An absent name starts from theNumber as if it were 0: a first AddToBattleStat("x") stores 1,
    // and then AddToBattleStat("x", 4) makes it 5.
    if (this.battleStat.ContainsKey(StatName))
    {
      ObscuredInt obscuredInt = (ObscuredInt) this.battleStat[StatName];
      int num = (int) (ObscuredInt) obscuredInt;
      int theNumber1 = theNumber;
      // Uses plain int addition, so in the default unchecked context a sum past int.MaxValue wraps
      // to a negative value.
      ObscuredInt obscuredInt2 = (ObscuredInt) (num + theNumber1);
      this.battleStat[StatName] = (object) obscuredInt2;
    }
    else
      this.battleStat.Add(StatName, (object) (ObscuredInt) theNumber);
  }

  public void SetMaxBattleStat(string StatName, float theNumber)
  {
    if (this.battleStat.ContainsKey(StatName))
    {
      // Compares as doubles and stores an ObscuredFloat, so this name must not be read back
      // through GetBattleStat or the int methods.
      if ((double) theNumber <= (double) (ObscuredFloat) this.battleStat[StatName])
        return;
      this.battleStat[StatName] = (object) (ObscuredFloat) theNumber;
    }
    else
      this.battleStat.Add(StatName, (object) (ObscuredFloat) theNumber);
  }

  public void SetMaxBattleStatSub(string StatName, int theType, int theNumber)
  {
    if (this.battleStat_landOnCircle.ContainsKey(StatName))
    {
      // When theType has no entry yet, the value is written whatever it is. Otherwise only a
      // strictly larger value replaces the one read through GetBattleLandOnTimesStat.
      if (this.battleStat_landOnCircle[StatName].HasKey(theType) && theNumber <= (int) this.GetBattleLandOnTimesStat(StatName, theType))
        return;
      this.battleStat_landOnCircle[StatName].SetValueByKey(theType, theNumber);
    }
    else
    {
      // First use of a name creates an empty CustomLandOnCircleStat before the value is set.
      this.battleStat_landOnCircle.Add(StatName, new CustomLandOnCircleStat());
      this.battleStat_landOnCircle[StatName].SetValueByKey(theType, theNumber);
    }
  }

  public void AddToBattleStatSub(string StatName, int theType, int theNumber = 1)
  {
    // The per-type addition is left to AddValueByKey; a missing name gets an empty container
    // first.
    if (this.battleStat_landOnCircle.ContainsKey(StatName))
      this.battleStat_landOnCircle[StatName].AddValueByKey(theType, theNumber);
    else
    {
      this.battleStat_landOnCircle.Add(StatName, new CustomLandOnCircleStat());
      this.battleStat_landOnCircle[StatName].AddValueByKey(theType, theNumber);
    }
  }

  /// <summary>
  /// Empties both stat stores; the instance itself stays alive.
  /// </summary>
  public void ClearBattleStat()
  {
    this.battleStat.Clear();
    this.battleStat_landOnCircle.Clear();
  }

  public ObscuredInt GetBattleStat(string StatName)
  {
    return !this.battleStat.ContainsKey(StatName) ? (ObscuredInt) 0 : (ObscuredInt) this.battleStat[StatName];
  }

  public ObscuredInt GetBattleLandOnTimesStat(string StatName, int theType)
  {
    if (!this.battleStat_landOnCircle.ContainsKey(StatName))
      return (ObscuredInt) 0;
    // Returns 0 when the name or theType is missing. Otherwise keys[theType] gives the position in
    // objs whose value is returned.
    return !this.battleStat_landOnCircle[StatName].HasKey(theType) ? (ObscuredInt) 0 : this.battleStat_landOnCircle[StatName].objs[this.battleStat_landOnCircle[StatName].keys[theType]].value;
  }

  public Dictionary<string, CustomLandOnCircleStat> GetBattleStatOnCircle()
  {
    // Returns the live dictionary, not a copy, so changes made by callers alter the controller's
    // state.
    return this.battleStat_landOnCircle;
  }

  public Dictionary<string, object> GetBattleStat()
  {
    // Also the live dictionary; its values are boxed obscured types, not plain numbers.
    return this.battleStat;
  }
}

/// <summary>
/// Key/value record for one land-on-circle entry, holding the data form of a
/// CustomLandOnCircleStat.
/// </summary>
[Serializable]
public class DictstringCustomLandOnCircleStatDataData
{
  public string key;
  public CustomLandOnCircleStatData value;
}

/// <summary>
/// Key/value record for one battleStat entry; value holds the boxed obscured number as it was
/// stored.
/// </summary>
[Serializable]
public class DictStringObjectData
{
  public string key;
  public object value;
}

[Serializable]
public class ResponseObstacleBaseData
{
  public bool showing;
}
