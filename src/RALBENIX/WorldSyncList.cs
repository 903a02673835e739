using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WorldSyncList : SyncActionData
{
    public List<WorldStaticInfo> data;
    public List<WorldStaticInfo> insertData;
    public List<WorldStaticInfo> updateData;
    public List<WorldStaticInfo> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        WorldSyncList newData = JsonUtility.FromJson<WorldSyncList>(oldDataString);
        return newData;
    }
}
