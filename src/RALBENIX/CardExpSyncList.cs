using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CardExpSyncList : SyncActionData
{
    public List<CardExpSyncData> data;
    public List<CardExpSyncData> insertData;
    public List<CardExpSyncData> updateData;
    public List<CardExpSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        CardExpSyncList newData = JsonUtility.FromJson<CardExpSyncList>(oldDataString);
        return newData;
    }
}
