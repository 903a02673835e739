using System;

/// <summary>
/// Holds EquipmentFuseItemsData entries; all behaviour comes from SyncList.
/// </summary>
[Serializable]
public class EquipmentFuseItemSyncList : SyncList<EquipmentFuseItemsData>
{
}
