using System;

/// <summary>
/// Adds no members. All list behaviour comes from SyncList&lt;MessageData&gt;.
/// </summary>
[Serializable]
public class MessageSyncList : SyncList<MessageData>
{
}
