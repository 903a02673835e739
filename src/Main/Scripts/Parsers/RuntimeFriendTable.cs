/*
 * Keeps confirmed friends as UIFriendData keyed by friendID, built from server FriendData once
 * buff flags have been filled in from the DB singleton; also finds a friend by userID.
 */
using System.Collections.Generic;

public class RuntimeFriendTable : RuntimeDBTable<UIFriendData>
{
    public RuntimeFriendTable()
    {
    }

    public override int GetID(UIFriendData data)
    {
        return data.friendID;
    }

    public void DataReplace(List<FriendData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<FriendData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIFriendData> friends = new List<UIFriendData>();
        foreach (FriendData data in datas)
        {
            // Items with isFriend false are dropped on update, while a delete removes by friendID
            // whatever isFriend holds.
            if (data == null || data.isFriend == false)
            {
                continue;
            }

            // Writes the flags onto the incoming FriendData itself before wrapping: buffed is true
            // when GetFriendBeBuffCount for the user is above zero, beingBuffed when
            // GetFriendBuffCount is.
            data.buffed = DB.GetInstance().GetFriendBeBuffCount(data.userID) > 0;
            data.beingBuffed = DB.GetInstance().GetFriendBuffCount(data.userID) > 0;

            friends.Add(new UIFriendData(data));
        }

        base.DataUpdate(friends);
    }

    public void DataDelete(List<FriendData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (FriendData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.friendID);
        }

        base.DataDelete(dataIDs);
    }

    public UIFriendData FindByUserID(int userID)
    {
        return Find(x => x.userID == userID);
    }

    public override object GetRawObject(UIFriendData data)
    {
        return data.friendServerData;
    }
}
