using System;

/// <summary>
/// Adds no members. All list behaviour comes from SyncList&lt;IapRecordData&gt;.
/// </summary>
[Serializable]
public class IapRecordSyncList : SyncList<IapRecordData>
{
}
