using System;

/// <summary>
/// A named, non-generic list type for the hero entries, marked Serializable.
/// </summary>
[Serializable]
public class BagSyncList : SyncList<BagHeroes>
{
}
