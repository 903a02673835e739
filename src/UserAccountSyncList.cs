using System;

/// <summary>
/// Names SyncList of UserAccountData as its own Serializable type, with no members added.
/// </summary>
[Serializable]
public class UserAccountSyncList : SyncList<UserAccountData>
{
}
