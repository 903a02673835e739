using System;

/// <summary>
/// Holds DlContentSyncData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class DlContentSyncList : SyncList<DlContentSyncData>
{
}
