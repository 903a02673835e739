using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageMissionSyncList : SyncActionData
{
    public List<StageMissionSyncData> data;
    public List<StageMissionSyncData> insertData;
    public List<StageMissionSyncData> updateData;
    public List<StageMissionSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        StageMissionSyncList newData = JsonUtility.FromJson<StageMissionSyncList>(oldDataString);
        return newData;
    }
}
