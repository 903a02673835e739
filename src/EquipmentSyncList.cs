using System;

/// <summary>
/// Same element type as EquipBagSyncList, so catalogue and bag share one record shape.
/// </summary>
[Serializable]
public class EquipmentSyncList : SyncList<EquipBagSyncData>
{
}
