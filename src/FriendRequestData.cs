using System;
using System.Collections.Generic;

/// <summary>
/// A friend request from userID to requestUserID.
/// </summary>
[Serializable]
public class FriendRequestData
{
    public int friendRequestID;
    public int userID;
    public int requestUserID;

    public FriendRequestData()
    {
    }

    /// <summary>
    /// Copies field by field; a null cloneData throws.
    /// </summary>
    public FriendRequestData(FriendRequestData cloneData)
    {
        this.friendRequestID = cloneData.friendRequestID;
        this.userID = cloneData.userID;
        this.requestUserID = cloneData.requestUserID;
    }
}
