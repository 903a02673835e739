using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A synced table's change as the server sends it: the whole table, or the rows inserted, updated and deleted.</summary>
[Serializable]
public class SyncList<T> : SyncActionData
{
    /// <summary>
    /// Which lists are filled depends on action: data for "replace", the other three otherwise.
    /// </summary>
    public List<T> data;
    public List<T> insertData;
    public List<T> updateData;
    public List<T> deleteData;

    /// <summary>
    /// Serializes the whole object, including action and every list.
    /// </summary>
    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        // GetType() gives the concrete subclass, so a StageSyncList string reads back as a
        // StageSyncList. This instance is left unchanged.
        return (SyncActionData)JsonUtility.FromJson(oldDataString, GetType());
    }
}
