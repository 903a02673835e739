using System;

/// <summary>
/// Holds EquipmentUpgradeSyncData entries; all behaviour comes from SyncList.
/// </summary>
[Serializable]
public class EquipmentUpgradeSyncList : SyncList<EquipmentUpgradeSyncData>
{
}
