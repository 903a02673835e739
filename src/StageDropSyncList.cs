using System;

/// <summary>
/// The stageDrop table's sync form, under a concrete type name.
/// </summary>
[Serializable]
public class StageDropSyncList : SyncList<StageDropData>
{
}
