using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShopItemSyncList : SyncActionData
{
    public List<ShopItemData> data;
    public List<ShopItemData> insertData;
    public List<ShopItemData> updateData;
    public List<ShopItemData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        ShopItemSyncList newData = JsonUtility.FromJson<ShopItemSyncList>(oldDataString);
        return newData;
    }
}
