using System;

/// <summary>
/// The user in a server answer (login, friend search).
/// </summary>
[Serializable]
public class UserReturnData
{
	/// <summary>
	/// Serialization matches fields by name, so these must keep the names used in the answer.
	/// </summary>
	public int userID;
	public string name;
	public int level;
	public string secret;
}
