using System;

/// <summary>
/// A synced list of skill-up entries; all behaviour comes from SyncList.
/// </summary>
[Serializable]
public class SkillUpSyncList : SyncList<SkillUpSyncData>
{
}
