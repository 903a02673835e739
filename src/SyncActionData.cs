using System;

/// <summary>
/// The change of one table in a sync: the table, its key field, the action ("replace" sends the whole
/// table in data; otherwise insertData, updateData and deleteData change it) and how it is stored.
/// </summary>
[Serializable]
public abstract class SyncActionData
{
    /// <summary>
    /// tableName must be set for SyncReturnData.GetChangedDB to report this table.
    /// </summary>
    public string tableName;
    public string key;
    public string action;
    public string store;

    public abstract string GetSyncDB();

    /// <summary>
    /// Builds a new object of the same kind from stored JSON.
    /// </summary>
    public abstract SyncActionData GetSyncDBUpdate(string oldDataString);
}
