using System;
using System.Collections.Generic;

public class UISkillData
{
    /// <summary>Who has the skill.</summary>
    public enum OwnerType
    {
        HERO,
        EQUIPMENT
    }

    public UISkillData(SkillSyncData skillServerData)
    {
        this.skillServerData = skillServerData;
    }

    public SkillSyncData skillServerData { get; private set; }

    public OwnerType ownerType;

    public int skillID { get { return skillServerData.skillID; } }
    public int skillLevel { get { return skillServerData.level; } }
    public string skillName { get { return StringDefine.Translate(skillServerData.name); } }
    public string skillDescription { get { return StringDefine.Translate(skillServerData.description); } }
    public bool isPassiveSkill { get { return skillServerData.type == SkillServerType.PASSIVE; } }
    public bool isLeaderSkill { get { return skillServerData.type == SkillServerType.CAPTAIN; } }
    public bool isSuperSkill { get { return skillServerData.type == SkillServerType.SUPER; } }

    public DLC.SkillIconAsset GetSpriteAsset()
    {
        return new DLC.SkillIconAsset(this);
    }
}
