using System;

/// <summary>
/// Names SyncList of BaseData as its own Serializable type, with no members added.
/// </summary>
[Serializable]
public class UserBaseSyncList : SyncList<BaseData>
{
}
