using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class IapSyncList : SyncActionData
{
    public List<IAPDataContent> data;
    public List<IAPDataContent> insertData;
    public List<IAPDataContent> updateData;
    public List<IAPDataContent> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        IapSyncList newData = JsonUtility.FromJson<IapSyncList>(oldDataString);
        return newData;
    }
}
