using System;

/// <summary>
/// Holds GachaCategory entries; all list behaviour comes from SyncList.
/// </summary>
[Serializable]
public class GachaCategorySyncList : SyncList<GachaCategory>
{
}
