using System;

/// <summary>
/// Holds FriendData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class FriendSyncList : SyncList<FriendData>
{
}
