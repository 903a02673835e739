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

    [NonSerialized]
    public bool buffed;
    [NonSerialized]
    public bool beingBuffed;

    public FriendData()
    {
    }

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
        this.card = cloneData.card;
        this.buffed = cloneData.buffed;
        this.beingBuffed = cloneData.beingBuffed;
    }
}
