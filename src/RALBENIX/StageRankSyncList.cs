using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageRankSyncList : SyncActionData
{
    public List<StageRankData> data;
    public List<StageRankData> insertData;
    public List<StageRankData> updateData;
    public List<StageRankData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        StageRankSyncList newData = JsonUtility.FromJson<StageRankSyncList>(oldDataString);
        return newData;
    }
}
