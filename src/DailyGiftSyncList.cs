using System;

/// <summary>
/// Holds DailyGiftData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class DailyGiftSyncList : SyncList<DailyGiftData>
{
}
