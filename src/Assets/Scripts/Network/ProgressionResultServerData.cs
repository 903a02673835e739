/// <summary>
/// The result of powering up a hero or an equipment.
/// </summary>
public class ProgressionResultServerData
{
	public ServerReturnResultData serverReturnResultData { get; private set; }

	public static ProgressionResultServerData Parse(ServerReturnResultData result)
	{
		ProgressionResultServerData data = new ProgressionResultServerData();
		data.serverReturnResultData = result;
		return data;
	}

	public int type { get { return serverReturnResultData.type; } }
	public int fromLevel { get { return serverReturnResultData.fromLevel; } }
	public int toLevel { get { return serverReturnResultData.toLevel; } }
}
