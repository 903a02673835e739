using System;

/// <summary>
/// The stage table's sync form, under a concrete type name.
/// </summary>
[Serializable]
public class StageSyncList : SyncList<StageStaticInfo>
{
}
