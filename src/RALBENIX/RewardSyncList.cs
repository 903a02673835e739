using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardSyncList : SyncActionData
{
    public List<RewardSyncData> data;
    public List<RewardSyncData> insertData;
    public List<RewardSyncData> updateData;
    public List<RewardSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        RewardSyncList newData = JsonUtility.FromJson<RewardSyncList>(oldDataString);
        return newData;
    }
}
