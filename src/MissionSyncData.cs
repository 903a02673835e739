using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class MissionData
{
    /// <summary>
    /// Deep copy: each reward is cloned, so the copy owns its reward list. A null cloneData.reward
    /// throws in the foreach.
    /// </summary>
    public MissionData(MissionData cloneData)
    {
        this.userMissionID = cloneData.userMissionID;
        this.name = cloneData.name;
        this.description = cloneData.description;
        this.type = cloneData.type;
        this.value1 = cloneData.value1;
        this.value2 = cloneData.value2;
        this.canHelp = cloneData.canHelp;
        if (this.reward == null)
        {
            this.reward = new List<RewardSyncData>();
        }
        foreach (RewardSyncData cloneData2 in cloneData.reward)
        {
            this.reward.Add(new RewardSyncData(cloneData2));
        }
        this.helpUserID = cloneData.helpUserID;
        this.completed = cloneData.completed;
        this.currentValue = cloneData.currentValue;
        this.askHelp = cloneData.askHelp;
        this.rewardID = cloneData.rewardID;
        this.startDate = cloneData.startDate;
        this.endDate = cloneData.endDate;
    }

    /// <summary>
    /// _reward is kept by reference, so the caller's list is shared with this object.
    /// </summary>
    public MissionData(int _userMissionID, string _name, string _description, MissionType _type, int _value1, int _value2, bool _canHelp, List<RewardSyncData> _reward, int _helpUserID, bool _completed, int _currentValue, bool _askHelp, string _startDate, string _endDate)
    {
        this.userMissionID = _userMissionID;
        this.name = _name;
        this.description = _description;
        this.type = _type;
        this.value1 = _value1;
        this.value2 = _value2;
        this.canHelp = _canHelp;
        this.reward = _reward;
        this.helpUserID = _helpUserID;
        this.completed = _completed;
        this.currentValue = _currentValue;
        this.askHelp = _askHelp;
        this.startDate = _startDate;
        this.endDate = _endDate;
    }

    public int userMissionID;
    public string name;
    public string description;
    public MissionType type;
    public int value1;
    public int value2;
    public bool canHelp;
    public List<RewardSyncData> reward;
    public int helpUserID;
    public bool completed;
    public int currentValue;
    public bool askHelp;
    public int rewardID;
    public string startDate;
    /// <summary>
    /// MinValue means "not parsed yet", so a date that parses to MinValue is parsed again on every
    /// read.
    /// </summary>
    private DateTime __startDateTime = DateTime.MinValue;
    public DateTime startDateTime
    {
        get
        {
            // The cache is not refreshed when startDate changes later, so set the dates before the
            // first read.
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
    
    /// <summary>
    /// JsonUtility stores enum values as integers, so inserting or reordering members changes the
    /// meaning of synced data. The numbers in the comments follow declaration order from NONE = 0.
    /// </summary>
    public enum MissionType
    {
        NONE = 0x00,
        STAGE_CLEAR,                // 1   스테이지 클리어 하기;v1=world ID, v2=stage no
        STAGE_COMPLETE,             // 2   스테이지 완료하기;v1=world ID, v2=stage no
        EXCHANGE,                   // 3   거래하기;v1=merchant ID
        DIAMOND_BUY,                // 4   다이아 구매하기;v1=iap ID
        MERCHANT_BUY,               // 5   상점에서 구매하기;v1=merchant ID, v2=save point ID
        SPECIAL_BUY,                // 6   특상품 구매하기;v1=iap ID(special)
        FRIEND_BUFF,                // 7   지원 버프 받기
        FRIEND_HELP,                // 8   도와주기
        DIAMOND_DRAW,               // 9   다이아로 뽑기
        ALL_COMPLETE,               // 10  모든 미션 보상 획득
        STAGE_CLEAR_IN_TEAM_COST,   // 11  팀 코스트 조건에서 스테이지 클리어;v1=world ID, v2=stage no, v3=team cost
        STAGE_CLEAR_WITH_ELEMENT,   // 12  특정 속성으로 스테이지 클리어;v1=world ID, v2=stage no, v3=element Type
        STAGE_CLEAR_WITH_RACE,      // 13  특정 종족으로 스테이지 클리어;v1=world ID, v2=stage no, v3=race Type
        STAGE_CLEAR_WITH_ATTACK_TYPE, // 14 특정 공격타입으로 스테이지 클리어;v1=world ID, v2=stage no, v3=attack type
        STAGE_CLEAR_WITH_CARD_ID,    // 15 특정 몬스터로 스테이지 클리어;v1=world ID, v2=stage no, v3=card no 
        GET_LIKE,                   // 16 몬스터에게 좋아요 받기
    }
}

[Serializable]
public class MissionSyncList : SyncActionData
{
    /// <summary>
    /// These lists have no initializer, so they stay null on an instance built with new until they
    /// are assigned.
    /// </summary>
    [SerializeField]
    public List<MissionData> team;
    [SerializeField]
    public List<MissionData> data;
    [SerializeField]
    public List<MissionData> insertData;
    [SerializeField]
    public List<MissionData> updateData;
    [SerializeField]
    public List<MissionData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// oldDataString is ignored, and this same instance is returned rather than a copy.
    /// </summary>
    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        return this;
    }
}
