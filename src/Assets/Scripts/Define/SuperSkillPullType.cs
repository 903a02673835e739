public enum SuperSkillPullType
{
	DEFAULT,
	RAFFLESIA,
}
