using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfigSyncList : SyncActionData
{
    public List<ConfigSyncData> data;
    public List<ConfigSyncData> insertData;
    public List<ConfigSyncData> updateData;
    public List<ConfigSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        ConfigSyncList newData = JsonUtility.FromJson<ConfigSyncList>(oldDataString);
        return newData;
    }
}
