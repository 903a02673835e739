public enum SuperSkillTarget
{
	ENEMY,
	TEAM,
	SELF,
	ALL,
}
