using System;
using System.Collections.Generic;

/// <summary>
/// How a hero card evolves: the level it needs.
/// </summary>
[Serializable]
public class CardEvolutionSyncData
{
    public int cardID;
    public int requireLevel;
}
