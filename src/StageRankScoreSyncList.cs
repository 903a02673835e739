using System;

/// <summary>
/// The stageRankScore table's sync form, under a concrete type name.
/// </summary>
[Serializable]
public class StageRankScoreSyncList : SyncList<StageRankScoreData>
{
}
