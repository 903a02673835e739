using System;

/// <summary>
/// Holds CardEvolutionSyncData entries; all behaviour comes from SyncList.
/// </summary>
[Serializable]
public class EvolutionSyncList : SyncList<CardEvolutionSyncData>
{
}
