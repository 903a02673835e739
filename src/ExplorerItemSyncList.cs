using System;

/// <summary>
/// Holds ChapterExplorerItemStaticInfo entries; all behaviour comes from SyncList.
/// </summary>
[Serializable]
public class ExplorerItemSyncList : SyncList<ChapterExplorerItemStaticInfo>
{
}
