using System;

/// <summary>
/// Holds EquipBagSyncData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class EquipBagSyncList : SyncList<EquipBagSyncData>
{
}
