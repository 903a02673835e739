using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MessageSyncList : SyncActionData
{
    public List<MessageData> data;
    public List<MessageData> insertData;
    public List<MessageData> updateData;
    public List<MessageData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        MessageSyncList newData = JsonUtility.FromJson<MessageSyncList>(oldDataString);
        return newData;
    }
}
