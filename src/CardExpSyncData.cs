using System;
using System.Collections.Generic;

/// <summary>
/// The total experience a hero card needs to reach a level.
/// </summary>
[Serializable]
public class CardExpSyncData
{
    /// <summary>
    /// Each row is one card at one level, so a card's curve spans many rows.
    /// </summary>
    public int cardID;
    public int level;
    public int exp;
}
