using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GachaCategorySyncList : SyncActionData
{
    public List<GachaCategory> data;
    public List<GachaCategory> insertData;
    public List<GachaCategory> updateData;
    public List<GachaCategory> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        GachaCategorySyncList newData = JsonUtility.FromJson<GachaCategorySyncList>(oldDataString);
        return newData;
    }
}
