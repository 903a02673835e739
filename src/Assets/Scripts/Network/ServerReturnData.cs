using System;
using System.Collections.Generic;

/// <summary>
/// The server's answer to a request, as its JSON is read.
/// </summary>
[Serializable]
public class ServerReturnData
{
	public ErrorReturnData error;
	public ServerReturnResultData result;
	public string message;
	/// <summary>The server's clock when it answered; the game's clock follows it.</summary>
	public string serverTime;

	public string token;
	public string expire;
	public UserReturnData user;
	public List<DLCReturnData> dlc;
	public LastResultReturnData lastResult;

	public SyncReturnData sync;

	public List<string> invited;
	public BagHeroes card;
	public string stage;
}
