using System;

/// <summary>
/// A synced list of skills; all behaviour comes from SyncList.
/// </summary>
[Serializable]
public class SkillSyncList : SyncList<SkillSyncData>
{
}
