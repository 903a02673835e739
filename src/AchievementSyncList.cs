using System;

/// <summary>
/// Serializable SyncList of achievement popup entries; it adds no members.
/// </summary>
[Serializable]
public class AchievementSyncList : SyncList<AchievementPopupData>
{
}
