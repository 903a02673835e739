using System;
using System.Collections.Generic;

/// <summary>
/// Thin view over SkillUpSyncData; rarity and useRarity are read through the wrapped instance on
/// every access.
/// </summary>
public class UISkillUpData
{
    public UISkillUpData(SkillUpSyncData skillUpServerData)
    {
        this.skillUpServerData = skillUpServerData;
    }

    /// <summary>No skill-up rule for these rarities.</summary>
    public UISkillUpData(int rarity, int useRarity) : this(new SkillUpSyncData { rarity = rarity, useRarity = useRarity })
    {
    }

    public SkillUpSyncData skillUpServerData { get; private set; }

    /// <summary>
    /// These accessors reflect whichever SkillUpSyncData was passed to the constructor, including
    /// the one built from bare rarities.
    /// </summary>
    public int rarity { get { return skillUpServerData.rarity; } }
    public int useRarity { get { return skillUpServerData.useRarity; } }
}
