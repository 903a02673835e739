using System;

/// <summary>
/// The player's profile: who they are, their level and what they own.
/// </summary>
[Serializable]
public class PlayerProfile
{
    public int userId;
    public string username = string.Empty;
    public string nickname = string.Empty;
    public int currentLevel;
    public int currentExp;
    public int nextExp;
    public int coin;
    public int diamond;
    public int rebirthTicket;
    /// <summary>The battle items held: bomb, shield, HP and SP.</summary>
    public int bombTicket;
    public int shieldTicket;
    public int hpTicket;
    public int spTicket;
    public int currentStamina;
    public int maxStamina;
    public int heroSlot;
    public int equipSlot;
    public int friendSlot;
    public int friendPoint;
    public int candy;
    public int mysteryBagTicket;
    /// <summary>The tickets that send an explorer to an island.</summary>
    public int explorerKey;
    /// <summary>The most a team's heroes may cost together.</summary>
    public int cost;
    /// <summary>How far the player is through the tutorial (2: passed).</summary>
    public int passTutorial;
    /// <summary>The coin base the player's heroes stand on in battle.</summary>
    public int ingameBase;
    /// <summary>How many likes other players gave the player.</summary>
    public int likeCount;
}
