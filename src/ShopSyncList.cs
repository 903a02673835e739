using System;

/// <summary>
/// A synced list of shops; all behaviour comes from SyncList.
/// </summary>
[Serializable]
public class ShopSyncList : SyncList<ShopData>
{
}
