using System;
using System.Collections.Generic;

/// <summary>
/// One entry per level: the level number with its requireExp.
/// </summary>
[Serializable]
public class UserLevelSyncData
{
    public int level;
    public int requireExp;
}
