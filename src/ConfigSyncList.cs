using System;

/// <summary>
/// Holds ConfigSyncData entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class ConfigSyncList : SyncList<ConfigSyncData>
{
}
