using System;

/// <summary>
/// Serializable SyncList of announcements; it adds no members.
/// </summary>
[Serializable]
public class AnnouncementSyncList : SyncList<AnnouncementData>
{
}
