using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TextSyncList : SyncActionData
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
        TextSyncList newData = JsonUtility.FromJson<TextSyncList>(oldDataString);
        return newData;
    }
}
