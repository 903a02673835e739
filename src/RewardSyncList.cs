using System;

/// <summary>
/// Adds no members. All list behaviour comes from SyncList&lt;RewardSyncData&gt;.
/// </summary>
[Serializable]
public class RewardSyncList : SyncList<RewardSyncData>
{
}
