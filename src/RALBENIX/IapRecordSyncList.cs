using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class IapRecordSyncList : SyncActionData
{
    public List<IapRecordData> data;
    public List<IapRecordData> insertData;
    public List<IapRecordData> updateData;
    public List<IapRecordData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        IapRecordSyncList newData = JsonUtility.FromJson<IapRecordSyncList>(oldDataString);
        return newData;
    }
}
