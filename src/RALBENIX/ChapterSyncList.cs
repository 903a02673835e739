using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChapterSyncList : SyncActionData
{
    public List<ChapterStaticInfo> data;
    public List<ChapterStaticInfo> insertData;
    public List<ChapterStaticInfo> updateData;
    public List<ChapterStaticInfo> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        ChapterSyncList newData = JsonUtility.FromJson<ChapterSyncList>(oldDataString);
        return newData;
    }
}
