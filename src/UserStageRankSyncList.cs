using System;

/// <summary>
/// Names SyncList of UserStageRankSyncData as its own Serializable type, adding nothing.
/// </summary>
[Serializable]
public class UserStageRankSyncList : SyncList<UserStageRankSyncData>
{
}
