using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShopSyncList : SyncActionData
{
    public List<ShopData> data;
    public List<ShopData> insertData;
    public List<ShopData> updateData;
    public List<ShopData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        ShopSyncList newData = JsonUtility.FromJson<ShopSyncList>(oldDataString);
        return newData;
    }
}
