public enum SkillServerType
{
	NO,
	CAPTAIN,
	SUPER,
	PASSIVE,
}
