using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserLevelSyncList : SyncActionData
{
    public List<UserLevelSyncData> data;
    public List<UserLevelSyncData> insertData;
    public List<UserLevelSyncData> updateData;
    public List<UserLevelSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        UserLevelSyncList newData = JsonUtility.FromJson<UserLevelSyncList>(oldDataString);
        return newData;
    }
}
