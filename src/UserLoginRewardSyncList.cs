using System;

/// <summary>
/// Names SyncList of LoginRewardData as its own Serializable type, adding nothing.
/// </summary>
[Serializable]
public class UserLoginRewardSyncList : SyncList<LoginRewardData>
{
}
