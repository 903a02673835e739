using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GiftSyncList : SyncActionData
{
    public List<GiftData> data;
    public List<GiftData> insertData;
    public List<GiftData> updateData;
    public List<GiftData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        GiftSyncList newData = JsonUtility.FromJson<GiftSyncList>(oldDataString);
        return newData;
    }
}
