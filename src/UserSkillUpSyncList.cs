using System;

/// <summary>
/// Names SyncList of HeroSkillUpData as its own Serializable type, adding nothing.
/// </summary>
[Serializable]
public class UserSkillUpSyncList : SyncList<HeroSkillUpData>
{
}
