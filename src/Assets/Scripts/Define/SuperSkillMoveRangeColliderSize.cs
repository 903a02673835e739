public enum SuperSkillMoveRangeColliderSize
{
	COIN_SIZE,
	S,
	M,
	L,
	FOLLOW,
}
