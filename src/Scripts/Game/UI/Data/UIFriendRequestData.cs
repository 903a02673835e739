using System;
using UnityEngine;

public class UIFriendRequestData
{
    public UIFriendRequestData(FriendRequestData friendRequestData)
    {
        this.friendRequestData = friendRequestData;
    }

    public FriendRequestData friendRequestData { get; private set; }

    public int friendRequestID { get { return friendRequestData.friendRequestID; } }
    public int userID { get { return isMyRequest ? friendRequestData.requestUserID : friendRequestData.userID; } }
    public bool isMyRequest { get { return friendRequestData.userID == PlayerPrefs.GetInt("UserId", 0); } }
}
