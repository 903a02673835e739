using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EquipmentSyncList : SyncActionData
{
    public List<EquipBagSyncData> data;
    public List<EquipBagSyncData> insertData;
    public List<EquipBagSyncData> updateData;
    public List<EquipBagSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        EquipmentSyncList newData = JsonUtility.FromJson<EquipmentSyncList>(oldDataString);
        return newData;
    }
}
