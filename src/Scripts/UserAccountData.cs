using System;

/// <summary>The account the player's game is bound to (a guest's is bound to none).</summary>
[Serializable]
public class UserAccountData
{
	public enum UserAccountType
	{
		GUEST,
		EMAIL,
		FACEBOOK,
		GOOGLE,
		SINA,
		TENCENT
	}

	public UserAccountType type;
	public string accountID;
}
