/*
 * Keeps integer counters by integer key and copies them to and from serializable data classes.
 * CustomLandOnCircleStat holds each counter as a SubLandOnCircleStat in objs, and keys maps each
 * stat key to that entry's index in objs. SetValueByKey and AddValueByKey both look up that index,
 * or append a new entry when the key is absent. WriteData and LoadData copy both collections into
 * and out of CustomLandOnCircleStatData, and ToJson flattens objs into a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class CustomLandOnCircleStatData
{
  public List<SubLandOnCircleStatData> objs = new List<SubLandOnCircleStatData>();
  public List<DictintintData> keys = new List<DictintintData>();
}

[Serializable]
public class DictintintData
{
  public int key;
  public int value;
}

[Serializable]
public class SubLandOnCircleStatData
{
  public int key;
  public int value;
}

public class CustomLandOnCircleStat
{
  /// <summary>
  /// Maps a stat key to the position of its entry in objs, not to the value itself.
  /// </summary>
  public Dictionary<int, int> keys = new Dictionary<int, int>();
  public List<SubLandOnCircleStat> objs = new List<SubLandOnCircleStat>();

  /// <summary>
  /// Null entries in objs are skipped, so the saved objs list can be shorter than the live one.
  /// </summary>
  public virtual CustomLandOnCircleStatData WriteData()
  {
    CustomLandOnCircleStatData landOnCircleStatData = new CustomLandOnCircleStatData();
    if (this.keys != null)
    {
      using (Dictionary<int, int>.Enumerator enumerator = this.keys.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          KeyValuePair<int, int> current = enumerator.Current;
          DictintintData dictintintData = new DictintintData();
          int key = current.Key;
          dictintintData.key = key;
          int num = current.Value;
          dictintintData.value = num;
          landOnCircleStatData.keys.Add(dictintintData);
        }
      }
    }
    if (this.objs != null)
    {
      for (int index = 0; index <  this.objs.Count; index++)
      {
        SubLandOnCircleStat obj = this.objs[index];
        if (obj != null)
        {
          SubLandOnCircleStatData landOnCircleStatData1 = obj.WriteData();
          landOnCircleStatData.objs.Add(landOnCircleStatData1);
        }
      }
    }
    return landOnCircleStatData;
  }

  public virtual void LoadData(CustomLandOnCircleStatData data)
  {
    if (data == null)
      return;
    // The indexer overwrites, so a key repeated in data.keys keeps its last index.
    foreach (DictintintData dictintintData in data.keys)
    {
      int num = dictintintData.value;
      int key = dictintintData.key;
      this.keys[key] = num;
    }
    if(this.objs == null) this.objs = new List<SubLandOnCircleStat>()  ;
    // Loaded entries are appended after any already in objs; the loaded keys indices line up with
    // them when objs was empty before loading.
    foreach (SubLandOnCircleStatData data1 in data.objs)
    {
      SubLandOnCircleStat subLandOnCircleStat = new SubLandOnCircleStat();
      if (subLandOnCircleStat != null)
        subLandOnCircleStat.LoadData(data1);
      this.objs.Add(subLandOnCircleStat);
    }
  }

  public bool HasKey(int _key)
  {
    return this.keys.ContainsKey(_key);
  }

  /// <summary>
  /// Overwrites the value for a known key. For a new key it appends an entry and records its index,
  /// which is objs.Count - 1 because IndexOf finds the just-added instance by reference.
  /// </summary>
  public void SetValueByKey(int _key, int value)
  {
    if (this.HasKey(_key))
    {
      this.objs[this.keys[_key]].value = (ObscuredInt) value;
    }
    else
    {
      SubLandOnCircleStat subLandOnCircleStat = new SubLandOnCircleStat();
      subLandOnCircleStat.key = (ObscuredInt) _key;
      subLandOnCircleStat.value = (ObscuredInt) value;
      this.objs.Add(subLandOnCircleStat);
      this.keys.Add(_key, this.objs.IndexOf(subLandOnCircleStat));
    }
  }

  /// <summary>
  /// Adds to the stored value, or starts it at value for a new key. From empty, AddValueByKey(5, 3)
  /// makes objs[0] = {5, 3} and keys[5] = 0; a following AddValueByKey(5, 2) makes objs[0].value 5.
  /// </summary>
  public void AddValueByKey(int _key, int value)
  {
    if (this.HasKey(_key))
    {
      this.objs[this.keys[_key]].value = (ObscuredInt) ((int) this.objs[this.keys[_key]].value + value);
    }
    else
    {
      SubLandOnCircleStat subLandOnCircleStat = new SubLandOnCircleStat();
      subLandOnCircleStat.key = (ObscuredInt) _key;
      subLandOnCircleStat.value = (ObscuredInt) value;
      this.objs.Add(subLandOnCircleStat);
      this.keys.Add(_key, this.objs.IndexOf(subLandOnCircleStat));
    }
  }

  /// <summary>
  /// Each entry's key becomes a decimal string and its value a boxed int; Dictionary.Add throws if
  /// two entries in objs share a key.
  /// </summary>
  public Dictionary<string, object> ToJson()
  {
    Dictionary<string, object> dictionary = new Dictionary<string, object>();
    foreach (SubLandOnCircleStat subLandOnCircleStat in this.objs)
      dictionary.Add(((int) subLandOnCircleStat.key).ToString(), (object) (int) subLandOnCircleStat.value);
    return dictionary;
  }
}

/// <summary>
/// One counter entry; key and value are ObscuredInt and are cast to and from plain int wherever
/// they cross into the data classes or JSON.
/// </summary>
public class SubLandOnCircleStat
{
  public ObscuredInt key;
  public ObscuredInt value;

  public virtual SubLandOnCircleStatData WriteData()
  {
    SubLandOnCircleStatData landOnCircleStatData = new SubLandOnCircleStatData();
    landOnCircleStatData.key = (int) this.key;
    landOnCircleStatData.value = (int) this.value;
    return landOnCircleStatData;
  }

  public virtual void LoadData(SubLandOnCircleStatData data)
  {
    if (data == null)
      return;
    this.key = (ObscuredInt) data.key;
    this.value = (ObscuredInt) data.value;
  }
}
