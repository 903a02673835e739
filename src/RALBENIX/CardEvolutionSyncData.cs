using System;
using System.Collections.Generic;

/// <summary>
/// How a hero card evolves: the level it needs and the card it becomes.
/// </summary>
[Serializable]
public class CardEvolutionSyncData
{
    public int cardID;
    public int requireLevel;
    public int toCardID;
}
