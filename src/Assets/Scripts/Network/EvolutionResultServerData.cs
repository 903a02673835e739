/// <summary>
/// The result of evolving a hero.
/// </summary>
public class EvolutionResultServerData
{
	public ServerReturnResultData serverReturnResultData { get; private set; }

	public static EvolutionResultServerData Parse(ServerReturnResultData result)
	{
		EvolutionResultServerData data = new EvolutionResultServerData();
		data.serverReturnResultData = result;
		return data;
	}
}
