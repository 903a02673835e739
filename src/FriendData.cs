using System;
using System.Collections.Generic;

/// <summary>
/// A friend or a partner met in the game, with the hero they lend.
/// </summary>
[Serializable]
public class FriendData
{
    public int friendID;
    public int userID;
    public int teamID;
    public string name;
    public bool isFriend;
    public int rank;
    public string lastLoginDate;
    public int buffCount;
    public int beBuffCount;
    public BagHeroes card;
    /// <summary>The title the player shows with the name, and the friend points a play with this partner gives.</summary>
    public string nickname;
    public int friendPoint;

    /// <summary>
    /// Local flags only: left out of serialization, but copied by the copy constructor.
    /// </summary>
    [NonSerialized]
    public bool buffed;
    [NonSerialized]
    public bool beingBuffed;

    public string friendName
    {
        get { return name; }
    }

    public FriendData()
    {
    }

    // the lent hero's data, as the older pages read it
    public int cardNo { get { return card.cardNo; } }
    /// <summary>
    /// These read card directly, so a friend whose card is null throws on any of them.
    /// </summary>
    public int rarity { get { return card.rarity; } }
    public Nature.Element element { get { return card.element; } }
    public int level { get { return card.level; } }
    public int maxLevel { get { return card.maxLevel; } }
    public List<SkillSyncData> skills { get { return card.skills; } }

    /// <summary>
    /// Copies every field, including the non-serialized buffed and beingBuffed flags; a null
    /// cloneData throws.
    /// </summary>
    public FriendData(FriendData cloneData)
    {
        this.friendID = cloneData.friendID;
        this.userID = cloneData.userID;
        this.teamID = cloneData.teamID;
        this.name = cloneData.name;
        this.isFriend = cloneData.isFriend;
        this.rank = cloneData.rank;
        this.lastLoginDate = cloneData.lastLoginDate;
        this.buffCount = cloneData.buffCount;
        this.beBuffCount = cloneData.beBuffCount;
        // card is assigned as it is, with no deep copy.
        this.card = cloneData.card;
        this.nickname = cloneData.nickname;
        this.friendPoint = cloneData.friendPoint;
        this.buffed = cloneData.buffed;
        this.beingBuffed = cloneData.beingBuffed;
    }
}
