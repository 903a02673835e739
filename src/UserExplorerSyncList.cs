using System;

/// <summary>
/// Names SyncList of ChapterExplorerStaticInfo as its own Serializable type, adding nothing.
/// </summary>
[Serializable]
public class UserExplorerSyncList : SyncList<ChapterExplorerStaticInfo>
{
}
