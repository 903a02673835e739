using System;

/// <summary>
/// Names SyncList of UserLevelSyncData as its own Serializable type, adding nothing.
/// </summary>
[Serializable]
public class UserLevelSyncList : SyncList<UserLevelSyncData>
{
}
