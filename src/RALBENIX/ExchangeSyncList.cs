using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ExchangeSyncList : SyncActionData
{
    public List<ExchangeSyncData> data;
    public List<ExchangeSyncData> insertData;
    public List<ExchangeSyncData> updateData;
    public List<ExchangeSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        ExchangeSyncList newData = JsonUtility.FromJson<ExchangeSyncList>(oldDataString);
        return newData;
    }
}
