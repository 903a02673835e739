using System;

/// <summary>
/// The stageRank table's sync form, under a concrete type name.
/// </summary>
[Serializable]
public class StageRankSyncList : SyncList<StageRankData>
{
}
