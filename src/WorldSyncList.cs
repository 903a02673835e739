using System;

/// <summary>
/// Names SyncList of WorldStaticInfo as its own Serializable type, adding nothing.
/// </summary>
[Serializable]
public class WorldSyncList : SyncList<WorldStaticInfo>
{
}
