using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageDropSyncList : SyncActionData
{
    public List<StageDropData> data;
    public List<StageDropData> insertData;
    public List<StageDropData> updateData;
    public List<StageDropData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        StageDropSyncList newData = JsonUtility.FromJson<StageDropSyncList>(oldDataString);
        return newData;
    }
}
