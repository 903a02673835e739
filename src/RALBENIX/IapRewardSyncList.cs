using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class IapRewardSyncList : SyncActionData
{
    public List<IapRewardSyncData> data;
    public List<IapRewardSyncData> insertData;
    public List<IapRewardSyncData> updateData;
    public List<IapRewardSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        IapRewardSyncList newData = JsonUtility.FromJson<IapRewardSyncList>(oldDataString);
        return newData;
    }
}
