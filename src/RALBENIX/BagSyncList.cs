using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BagSyncList : SyncActionData
{
    public List<BagHeroes> data;
    public List<BagHeroes> insertData;
    public List<BagHeroes> updateData;
    public List<BagHeroes> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        BagSyncList newData = JsonUtility.FromJson<BagSyncList>(oldDataString);
        return newData;
    }
}
