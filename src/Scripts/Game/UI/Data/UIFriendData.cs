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
}
