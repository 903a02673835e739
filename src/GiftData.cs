using System;

[Serializable]
public class GiftData
{
    public int giftID;
    public string name;
    public string description;
    public int rewardID;
    /// <summary>When the gift leaves the gift box (the server's time, "yyyy-MM-dd HH:mm:ss").</summary>
    public string expire;

    public DateTime expireDate
    {
        // Parsed again on every read; unlike ExchangeSyncData.endDateTime, nothing is cached.
        get { return expire.ToDateTime(); }
    }
}
