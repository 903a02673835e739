using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DlContentSyncList : SyncActionData
{
    public List<DlContentSyncData> data;
    public List<DlContentSyncData> insertData;
    public List<DlContentSyncData> updateData;
    public List<DlContentSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        DlContentSyncList newData = JsonUtility.FromJson<DlContentSyncList>(oldDataString);
        return newData;
    }
}
