public enum SuperSkillRange
{
	NO,
	SMALL,
	MIDDLE,
	BIG,
	FULLSCREEN,
}
