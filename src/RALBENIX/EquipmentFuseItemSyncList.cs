using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EquipmentFuseItemSyncList : SyncActionData
{
    public List<EquipmentFuseItemsData> data;
    public List<EquipmentFuseItemsData> insertData;
    public List<EquipmentFuseItemsData> updateData;
    public List<EquipmentFuseItemsData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        EquipmentFuseItemSyncList newData = JsonUtility.FromJson<EquipmentFuseItemSyncList>(oldDataString);
        return newData;
    }
}
