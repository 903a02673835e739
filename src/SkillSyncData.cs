using System;
using System.Collections.Generic;

/// <summary>
/// A skill of a hero or an equipment: passive, captain (leader) or super skill.
/// </summary>
[Serializable]
public class SkillSyncData
{
    public int skillID;
    public SkillServerType type;
    public string name;
    public string description;
    public string param;
    public int level;
    public int cd;

    /// <summary>The skill as the older pages and the battle read it.</summary>
    public static implicit operator SkillServerData(SkillSyncData skill)
    {
        // A null skill converts to null, so callers can convert without checking first.
        if (skill == null)
            return null;
        // The skill type goes over as its int value.
        return new SkillServerData(skill.skillID, (int)skill.type, skill.name, skill.description, skill.param, skill.level, skill.cd);
    }
}
