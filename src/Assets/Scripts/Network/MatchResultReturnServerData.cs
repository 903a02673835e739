/// <summary>
/// A server result that gives the player things (a match, an achievement, a gift): the result as the server sent it.
/// </summary>
public class MatchResultReturnServerData
{
	public ServerReturnResultData serverReturnResultData { get; private set; }

	public MatchResultReturnServerData(ServerReturnResultData serverReturnResultData)
	{
		this.serverReturnResultData = serverReturnResultData;
	}
}
