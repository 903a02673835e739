using System;

/// <summary>
/// The result part of a server answer.
/// </summary>
[Serializable]
public class ServerReturnResultData
{
	public int code;
	public int moneyGain;
	/// <summary>A match result's state as the server judged it (1: normal).</summary>
	public int status;
	/// <summary>A stage result's player part (level and experience before and after).</summary>
	public MatchResultUserReturnData user;
}
