using System;
using System.Collections.Generic;

[Serializable]
public class MessageData
{
    public int messageID;
    public int fromUserID;
    public int toUserID;
    public string message;
    public bool read;
}
