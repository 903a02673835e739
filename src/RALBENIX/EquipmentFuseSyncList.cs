using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EquipmentFuseSyncList : SyncActionData
{
    public List<EquipmentFuseData> data;
    public List<EquipmentFuseData> insertData;
    public List<EquipmentFuseData> updateData;
    public List<EquipmentFuseData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        EquipmentFuseSyncList newData = JsonUtility.FromJson<EquipmentFuseSyncList>(oldDataString);
        return newData;
    }
}
