using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ExplorerItemSyncList : SyncActionData
{
    public List<ChapterExplorerItemStaticInfo> data;
    public List<ChapterExplorerItemStaticInfo> insertData;
    public List<ChapterExplorerItemStaticInfo> updateData;
    public List<ChapterExplorerItemStaticInfo> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        ExplorerItemSyncList newData = JsonUtility.FromJson<ExplorerItemSyncList>(oldDataString);
        return newData;
    }
}
