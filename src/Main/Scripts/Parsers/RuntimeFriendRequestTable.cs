/*
 * Keeps friend requests as UIFriendRequestData keyed by friendRequestID, built from server
 * FriendRequestData. It adds lookup by user ID and splits the table by isMyRequest into requests
 * this player sent and requests received.
 */
using System.Collections.Generic;

public class RuntimeFriendRequestTable : RuntimeDBTable<UIFriendRequestData>
{
    public RuntimeFriendRequestTable()
    {
    }

    public override int GetID(UIFriendRequestData data)
    {
        return data.friendRequestID;
    }

    public void DataReplace(List<FriendRequestData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<FriendRequestData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIFriendRequestData> friendRequests = new List<UIFriendRequestData>();
        foreach (FriendRequestData data in datas)
        {
            friendRequests.Add(new UIFriendRequestData(data));
        }

        base.DataUpdate(friendRequests);
    }

    /// <summary>
    /// Only friendRequestID is read from each item; a null list is ignored and null items are
    /// skipped.
    /// </summary>
    public void DataDelete(List<FriendRequestData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (FriendRequestData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.friendRequestID);
        }

        base.DataDelete(dataIDs);
    }

    /// <summary>
    /// Searches on userID, a field other than the friendRequestID key, and returns whatever the
    /// base Find yields.
    /// </summary>
    public UIFriendRequestData FindByUserID(int userID)
    {
        return Find(x => x.userID == userID);
    }

    /// <summary>
    /// isMyRequest true marks outgoing requests and false incoming ones, so this list and
    /// GetAllIncomingRequest together cover every entry.
    /// </summary>
    public List<UIFriendRequestData> GetAllOutgoingRequest()
    {
        return FindAll(currentFriendRequest => currentFriendRequest.isMyRequest);
    }

    public List<UIFriendRequestData> GetAllIncomingRequest()
    {
        return FindAll(x=>x.isMyRequest == false);
    }

    public override object GetRawObject(UIFriendRequestData data)
    {
        return data.friendRequestData;
    }
}
