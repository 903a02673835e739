using System;
using System.Collections.Generic;

public class UIExplorerData
{
    public UIExplorerData(ChapterExplorerStaticInfo explorerServerData)
    {
        this.explorerServerData = explorerServerData;
    }

    /// <summary>No explorer sent to this chapter yet.</summary>
    public UIExplorerData(int chapterId) : this(new ChapterExplorerStaticInfo { chapterID = chapterId, endDate = string.Empty })
    {
    }

    public ChapterExplorerStaticInfo explorerServerData { get; private set; }

    public int chapterId { get { return explorerServerData.chapterID; } }
    public DateTime endDate { get { return explorerServerData.endDateTime; } }
    public bool isExplorering { get { return !string.IsNullOrEmpty(explorerServerData.endDate); } }
    public bool isExplorerDone { get { return isExplorering && endDate.IsPast(); } }
    public bool canFreeExplorer { get { return ServerConnection.GetInstance().IsFreeExplorer(); } }

    /// <summary>Sending an explorer costs a ticket.</summary>
    public Cost explorerCost { get { return new Cost(UserAsset.Type.EXPLORER_TICKET, 1, StringDefine.ALERT_INSUFFICIENT_EXPLORERKEY); } }

    /// <summary>Finishing an explorer now costs a diamond an hour left (at least one).</summary>
    public Cost finishCost
    {
        get
        {
            int hoursLeft = (int)Math.Ceiling(endDate.GetTimeSpanFromNow().TotalHours);
            return new Cost(UserAsset.Type.DIAMOND, Math.Max(1, hoursLeft), StringDefine.ALERT_INSUFFICIENT_DIAMONDS);
        }
    }

    /// <summary>A price: how many of a kind of user asset, and whether the player holds enough.</summary>
    public class Cost
    {
        UserAsset userAsset;

        public Cost(UserAsset.Type type, int cost, string insufficientMessage)
        {
            userAsset = new UserAsset(type, new long[] { cost });
            this.cost = cost;
            this.insufficientMessage = insufficientMessage;
        }

        public int cost { get; private set; }
        public string insufficientMessage { get; private set; }
        public UnityEngine.Sprite sprite { get { return userAsset.sprite; } }
        public bool isEnough { get { return userAsset.userHoldingCount >= cost; } }
        public string fullName { get { return userAsset.titleFull; } }
    }
}
