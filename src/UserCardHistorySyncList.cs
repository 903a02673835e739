using System;

/// <summary>
/// A Serializable SyncList of plain ints; it adds no members of its own.
/// </summary>
[Serializable]
public class UserCardHistorySyncList : SyncList<int>
{
}
