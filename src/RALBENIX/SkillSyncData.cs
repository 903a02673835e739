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
}
