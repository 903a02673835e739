using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BaseSyncList : SyncActionData
{
    public List<BaseData> data;
    public List<BaseData> insertData;
    public List<BaseData> updateData;
    public List<BaseData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        BaseSyncList newData = JsonUtility.FromJson<BaseSyncList>(oldDataString);
        return newData;
    }
}
