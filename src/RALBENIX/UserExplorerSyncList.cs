using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserExplorerSyncList : SyncActionData
{
    public List<ChapterExplorerStaticInfo> data;
    public List<ChapterExplorerStaticInfo> insertData;
    public List<ChapterExplorerStaticInfo> updateData;
    public List<ChapterExplorerStaticInfo> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        UserExplorerSyncList newData = JsonUtility.FromJson<UserExplorerSyncList>(oldDataString);
        return newData;
    }
}
