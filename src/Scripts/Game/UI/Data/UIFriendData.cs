using System;
using System.Collections.Generic;

public class UIFriendData : UIHeroData
{
    public UIFriendData(FriendData friendServerData) : base(friendServerData.card)
    {
        this.friendServerData = friendServerData;
    }

    public FriendData friendServerData { get; private set; }

    public int friendID { get { return friendServerData.friendID; } }
    public int userID { get { return friendServerData.userID; } }
    public bool isFriend { get { return friendServerData.isFriend; } }
    public int rank { get { return friendServerData.rank; } }
    public DateTime lastLoginDate { get { return friendServerData.lastLoginDate.ToDateTime(); } }
    public string friendName { get { return friendServerData.friendName; } }
    public string nickname { get { return friendServerData.nickname; } }
    public int friendPoint { get { return friendServerData.friendPoint; } }

    /// <summary>A partner's leader skill works in the battle only when the partner is a friend.</summary>
    public bool isLeaderSkillActive { get { return isFriend && haveLeaderSkill; } }
}
