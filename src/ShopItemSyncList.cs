using System;

/// <summary>
/// A synced list of shop items; all behaviour comes from SyncList.
/// </summary>
[Serializable]
public class ShopItemSyncList : SyncList<ShopItemData>
{
}
