using System;

/// <summary>
/// A named, non-generic list type for the base entries, marked Serializable.
/// </summary>
[Serializable]
public class BaseSyncList : SyncList<BaseData>
{
}
