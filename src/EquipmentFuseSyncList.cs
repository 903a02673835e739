using System;

/// <summary>
/// Holds EquipmentFuseData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class EquipmentFuseSyncList : SyncList<EquipmentFuseData>
{
}
