using System;
using System.Collections.Generic;

/// <summary>
/// The player's own record: level and experience, currencies, stamina, slots.
/// </summary>
[Serializable]
public class UserSyncData
{
    public int userID;
    public string name;
    /// <summary>
    /// name has no initializer, so it is null until set, while nickname starts as an empty string.
    /// </summary>
    public string nickname = string.Empty;
    public int level;
    public int exp;
    public int money;
    public int diamond;
    public int friendPoint;
    public int candy;
    public int mysteryBagTicket;
    /// <summary>The battle's tickets: a rebirth revives a fallen hero; the items bomb, shield, HP and SP.</summary>
    public int rebirthTicket;
    public int bombTicket;
    public int shieldTicket;
    public int hpTicket;
    public int spTicket;
    public int explorerKey;
    public int cost;
    /// <summary>
    /// stamina is the amount as of updateDate; maxStamina is kept beside it as its own field.
    /// </summary>
    public int stamina;
    public int maxStamina;
    public int heroSlot;
    public int equipSlot;
    public int friendSlot;
    /// <summary>The coin base the player's heroes stand on in battle.</summary>
    public int ingameBase;
    public int likeCount;
    /// <summary>How far the player is through the tutorial (0: the basic tutorial, 1: drawing a card, 2: passed).</summary>
    public int passTutorial;
    /// <summary>Today's free explorer is still to be used.</summary>
    public bool freeExplorer;
    /// <summary>When the stamina was last counted (it recovers from then).</summary>
    public string updateDate;
    /// <summary>Until when the camp's special event (the fox) is on.</summary>
    public string specialDate;
}
