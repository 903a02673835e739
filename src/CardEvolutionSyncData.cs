using System;
using System.Collections.Generic;

/// <summary>
/// How a hero card evolves: the level it needs.
/// </summary>
[Serializable]
public class CardEvolutionSyncData
{
    /// <summary>
    /// cardID is the card before evolving; targetCardID is the card it turns into.
    /// </summary>
    public int cardID;
    public int requireLevel;
    /// <summary>The card it becomes, the coins and the material cards it takes.</summary>
    public int targetCardID;
    public int requireMoney;
    public List<int> requireCardIDs;
}
