using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserCardHistorySyncList : SyncActionData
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
        UserCardHistorySyncList newData = JsonUtility.FromJson<UserCardHistorySyncList>(oldDataString);
        return newData;
    }
}
