public enum HudHuntingProgressType
{
	NATURAL,
	WARNING,
}
