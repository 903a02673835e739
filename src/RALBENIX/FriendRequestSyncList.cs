using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FriendRequestSyncList : SyncActionData
{
    public List<FriendRequestData> data;
    public List<FriendRequestData> insertData;
    public List<FriendRequestData> updateData;
    public List<FriendRequestData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        FriendRequestSyncList newData = JsonUtility.FromJson<FriendRequestSyncList>(oldDataString);
        return newData;
    }
}
