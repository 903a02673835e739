using System;

/// <summary>
/// Names SyncList of TitleData as its own Serializable type, adding nothing.
/// </summary>
[Serializable]
public class UserTitleSyncList : SyncList<TitleData>
{
}
