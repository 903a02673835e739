using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageRankScoreSyncList : SyncActionData
{
    public List<StageRankScoreData> data;
    public List<StageRankScoreData> insertData;
    public List<StageRankScoreData> updateData;
    public List<StageRankScoreData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        StageRankScoreSyncList newData = JsonUtility.FromJson<StageRankScoreSyncList>(oldDataString);
        return newData;
    }
}
