using System;

/// <summary>
/// The team table's sync form, under a concrete type name.
/// </summary>
[Serializable]
public class TeamSyncList : SyncList<Team>
{
}
