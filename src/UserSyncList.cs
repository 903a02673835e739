using System;

/// <summary>
/// Names SyncList of UserSyncData as its own Serializable type, adding nothing.
/// </summary>
[Serializable]
public class UserSyncList : SyncList<UserSyncData>
{
}
