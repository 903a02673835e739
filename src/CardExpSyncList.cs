using System;

/// <summary>
/// A closed subtype lets serializers that skip generic classes handle this list.
/// </summary>
[Serializable]
public class CardExpSyncList : SyncList<CardExpSyncData>
{
}
