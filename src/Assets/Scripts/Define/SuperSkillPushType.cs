public enum SuperSkillPushType
{
	DEFAULT,
}
