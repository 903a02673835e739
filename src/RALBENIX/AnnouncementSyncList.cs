using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnnouncementSyncList : SyncActionData
{
    public List<AnnouncementData> data;
    public List<AnnouncementData> insertData;
    public List<AnnouncementData> updateData;
    public List<AnnouncementData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        AnnouncementSyncList newData = JsonUtility.FromJson<AnnouncementSyncList>(oldDataString);
        return newData;
    }
}
