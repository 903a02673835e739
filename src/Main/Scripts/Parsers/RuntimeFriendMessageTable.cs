/*
 * Keeps friend messages as UIFriendMessageData keyed by messageID, built from server MessageData.
 * Besides the usual replace, update and delete, it splits messages by isSentFromMe into incoming
 * and outgoing lists and counts. It also collects the IDs of incoming messages read on the client
 * but not yet marked read on the server.
 */
using System.Collections.Generic;

public class RuntimeFriendMessageTable : RuntimeDBTable<UIFriendMessageData>
{
    public RuntimeFriendMessageTable()
    {
    }

    public override int GetID(UIFriendMessageData data)
    {
        return data.messageID;
    }

    public void DataReplace(List<MessageData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<MessageData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIFriendMessageData> messages = new List<UIFriendMessageData>();
        foreach (MessageData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            messages.Add(new UIFriendMessageData(data));
        }

        base.DataUpdate(messages);
    }

    public void DataDelete(List<MessageData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (MessageData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.messageID);
        }

        base.DataDelete(dataIDs);
    }

    public List<UIFriendMessageData> GetIncomingMessages()
    {
        return FindAll(x=>x.isSentFromMe == false);
    }

    public List<UIFriendMessageData> GetOutgoingMessages()
    {
        return FindAll(x=>x.isSentFromMe == true);
    }

    /// <summary>
    /// Counts through the base Count without building a list, unlike the FindAll getters above.
    /// </summary>
    public int GetIncomingMessageCount()
    {
        return Count(x=>x.isSentFromMe == false);
    }

    public int GetOutgoingMessageCount()
    {
        return Count(x=>x.isSentFromMe == true);
    }

    /// <summary>
    /// Takes incoming messages with clientIsRead true and serverIsRead false; example: incoming 5
    /// (client read, server unread) and 6 (read on both) give [5].
    /// </summary>
    public List<int> GetClientReadMessageIDs()
    {
        List<int> readMessageIDs = new List<int>();
        foreach (UIFriendMessageData messageData in GetIncomingMessages().FindAll(x=>x.clientIsRead && x.serverIsRead == false))
        {
            readMessageIDs.Add(messageData.messageID);
        }

        return readMessageIDs;
    }

    public override object GetRawObject(UIFriendMessageData data)
    {
        return data.messageServerData;
    }
}
