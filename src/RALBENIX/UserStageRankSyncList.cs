using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserStageRankSyncList : SyncActionData
{
    public List<UserStageRankSyncData> data;
    public List<UserStageRankSyncData> insertData;
    public List<UserStageRankSyncData> updateData;
    public List<UserStageRankSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        UserStageRankSyncList newData = JsonUtility.FromJson<UserStageRankSyncList>(oldDataString);
        return newData;
    }
}
