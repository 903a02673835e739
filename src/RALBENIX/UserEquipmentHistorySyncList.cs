using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserEquipmentHistorySyncList : SyncActionData
{
    public List<int> data;
    public List<int> insertData;
    public List<int> updateData;
    public List<int> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        UserEquipmentHistorySyncList newData = JsonUtility.FromJson<UserEquipmentHistorySyncList>(oldDataString);
        return newData;
    }
}
