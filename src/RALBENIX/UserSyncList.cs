using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserSyncList : SyncActionData
{
    public List<UserSyncData> data;
    public List<UserSyncData> insertData;
    public List<UserSyncData> updateData;
    public List<UserSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        UserSyncList newData = JsonUtility.FromJson<UserSyncList>(oldDataString);
        return newData;
    }
}
