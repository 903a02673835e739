using System;
using UnityEngine;

public class UIFriendMessageData
{
    public UIFriendMessageData(MessageData messageServerData)
    {
        this.messageServerData = messageServerData;
    }

    public MessageData messageServerData { get; private set; }

    public int messageID { get { return messageServerData.messageID; } }
    public bool isSentFromMe { get { return messageServerData.fromUserID == PlayerPrefs.GetInt("UserId", 0); } }
    public bool serverIsRead { get { return messageServerData.read; } }

    /// <summary>Read on this device (the server is told later).</summary>
    public bool clientIsRead = false;
}
