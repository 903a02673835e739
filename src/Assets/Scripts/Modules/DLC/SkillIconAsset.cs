namespace DLC
{
    /// <summary>
    /// The icon of a skill.
    /// </summary>
    public class SkillIconAsset : Asset
    {
        UISkillData skillData;

        public SkillIconAsset(UISkillData skillData)
        {
            this.skillData = skillData;
        }

        public override string fileName
        {
            get { return "skill_icon_" + skillData.skillID; }
        }
    }
}
