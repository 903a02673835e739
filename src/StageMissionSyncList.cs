using System;

/// <summary>
/// The stageMission table's sync form, under a concrete type name.
/// </summary>
[Serializable]
public class StageMissionSyncList : SyncList<StageMissionSyncData>
{
}
