using System;
using System.Collections.Generic;

/// <summary>
/// read defaults to false, so a message counts as unread until it is set.
/// </summary>
[Serializable]
public class MessageData
{
    public int messageID;
    public int fromUserID;
    public bool read;
}
