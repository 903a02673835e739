using System;

/// <summary>
/// Adds no members; only fixes the element type to ConfigSyncData.
/// </summary>
[Serializable]
public class TextSyncList : SyncList<ConfigSyncData>
{
}
