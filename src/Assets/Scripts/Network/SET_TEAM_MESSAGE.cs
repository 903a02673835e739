/// <summary>
/// The result codes of a team change.
/// </summary>
public enum SET_TEAM_MESSAGE
{
	NONE = 0,
	TEAM_CHANGED = 1
}
