using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageRankRewardSyncList : SyncActionData
{
    public List<StageRankRewardData> data;
    public List<StageRankRewardData> insertData;
    public List<StageRankRewardData> updateData;
    public List<StageRankRewardData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        StageRankRewardSyncList newData = JsonUtility.FromJson<StageRankRewardSyncList>(oldDataString);
        return newData;
    }
}
