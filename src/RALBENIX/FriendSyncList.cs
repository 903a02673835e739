using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FriendSyncList : SyncActionData
{
    public List<FriendData> data;
    public List<FriendData> insertData;
    public List<FriendData> updateData;
    public List<FriendData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        FriendSyncList newData = JsonUtility.FromJson<FriendSyncList>(oldDataString);
        return newData;
    }
}
