using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageSyncList : SyncActionData
{
    public List<StageStaticInfo> data;
    public List<StageStaticInfo> insertData;
    public List<StageStaticInfo> updateData;
    public List<StageStaticInfo> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        StageSyncList newData = JsonUtility.FromJson<StageSyncList>(oldDataString);
        return newData;
    }
}
