using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EquipBagSyncList : SyncActionData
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
        EquipBagSyncList newData = JsonUtility.FromJson<EquipBagSyncList>(oldDataString);
        return newData;
    }
}
