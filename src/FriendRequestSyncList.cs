using System;

/// <summary>
/// Holds FriendRequestData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class FriendRequestSyncList : SyncList<FriendRequestData>
{
}
