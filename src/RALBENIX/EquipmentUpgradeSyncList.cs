using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EquipmentUpgradeSyncList : SyncActionData
{
    public List<EquipmentUpgradeSyncData> data;
    public List<EquipmentUpgradeSyncData> insertData;
    public List<EquipmentUpgradeSyncData> updateData;
    public List<EquipmentUpgradeSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        EquipmentUpgradeSyncList newData = JsonUtility.FromJson<EquipmentUpgradeSyncList>(oldDataString);
        return newData;
    }
}
