using System;

/// <summary>
/// The stageRankReward table's sync form, under a concrete type name.
/// </summary>
[Serializable]
public class StageRankRewardSyncList : SyncList<StageRankRewardData>
{
}
