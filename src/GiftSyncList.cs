using System;

/// <summary>
/// Holds GiftData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class GiftSyncList : SyncList<GiftData>
{
}
