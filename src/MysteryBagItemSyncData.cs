using System;

/// <summary>
/// An item a mystery bag may give, as the server syncs it.
/// </summary>
[Serializable]
public class MysteryBagItemSyncData
{
}
