/*
 * Holds mission entries that can be helped with and moves them through the sync layer as JSON.
 * MissionHelpData stores each entry's IDs, text, progress values, rewards and date strings, and
 * converts the dates to DateTime on first read. MissionHelpSyncList groups entries into full,
 * inserted, updated and deleted lists, writes itself to JSON with JsonUtility, and builds a fresh
 * list from a JSON string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class MissionHelpData
{
    /// <summary>
    /// Copies every field except rewardID and the cached DateTime values. Each reward is rebuilt
    /// through RewardSyncData's copy constructor rather than shared, so cloneData.reward must not
    /// be null or the foreach throws.
    /// </summary>
    public MissionHelpData(MissionHelpData cloneData)
    {
        this.userMissionID = cloneData.userMissionID;
        this.userID = cloneData.userID;
        this.name = cloneData.name;
        this.description = cloneData.description;
        this.type = cloneData.type;
        this.value1 = cloneData.value1;
        this.value2 = cloneData.value2;
        this.currentValue = cloneData.currentValue;
        this.canHelp = cloneData.canHelp;
        if (this.reward == null)
        {
            this.reward = new List<RewardSyncData>();
        }
        foreach (RewardSyncData cloneData2 in cloneData.reward)
        {
            this.reward.Add(new RewardSyncData(cloneData2));
        }
        this.selected = cloneData.selected;
        this.startDate = cloneData.startDate;
        this.endDate = cloneData.endDate;
    }

    public MissionHelpData(int _userMissionID, int _userID, string _name, string _description, MissionData.MissionType _type, int _value1, int _value2, int _currentValue, bool _canHelp, List<RewardSyncData> _reward, bool _completed, string _startDate, string _endDate)
    {
        this.userMissionID = _userMissionID;
        this.userID = _userID;
        this.name = _name;
        this.description = _description;
        this.type = _type;
        this.value1 = _value1;
        this.value2 = _value2;
        this.currentValue = _currentValue;
        this.canHelp = _canHelp;
        // The caller's list is stored by reference, not copied, so later changes to it show up in
        // this entry.
        this.reward = _reward;
        this.selected = _completed;
        this.startDate = _startDate;
        this.endDate = _endDate;
    }

    public int userMissionID;
    public int userID;
    public string name;
    public string description;
    public MissionData.MissionType type;
    public int value1;
    public int value2;
    public int currentValue;
    public bool canHelp;
    public int rewardID;
    public List<RewardSyncData> reward;
    public bool selected;
    public string startDate;
    /// <summary>
    /// This cache is private and has no SerializeField, so JsonUtility leaves it out of the JSON.
    /// </summary>
    private DateTime __startDateTime = DateTime.MinValue;
    public DateTime startDateTime
    {
        get
        {
            // DateTime.MinValue marks the cache as empty, so the string is converted on first read
            // and later edits to startDate are not seen. A date that converts to MinValue is
            // converted again on every read.
            if (__startDateTime == DateTime.MinValue)
                __startDateTime = startDate.ToDateTime();
            return __startDateTime;
        }
    }

    public string endDate;
    private DateTime __endDateTime = DateTime.MinValue;
    public DateTime endDateTime
    {
        get
        {
            if (__endDateTime == DateTime.MinValue)
                __endDateTime = endDate.ToDateTime();
            return __endDateTime;
        }
    }
}

[Serializable]
public class MissionHelpSyncList : SyncActionData
{
    [SerializeField]
    public List<MissionHelpData> data = new List<MissionHelpData>();
    [SerializeField]
    public List<MissionHelpData> insertData = new List<MissionHelpData>();
    [SerializeField]
    public List<MissionHelpData> updateData = new List<MissionHelpData>();
    [SerializeField]
    public List<MissionHelpData> deleteData = new List<MissionHelpData>();

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        // Returns a new list parsed from the given string; nothing from this instance is kept.
        MissionHelpSyncList newData = JsonUtility.FromJson<MissionHelpSyncList>(oldDataString);
        return newData;
    }
}
