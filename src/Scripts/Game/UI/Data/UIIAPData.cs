using System;
using System.Collections.Generic;

public class UIIAPData
{
    public UIIAPData(IAPDataContent iAPDataContent)
    {
        this.iAPDataContent = iAPDataContent;
    }

    public IAPDataContent iAPDataContent { get; private set; }

    public int packageID { get { return iAPDataContent.iapPackageID; } }
    public IAPDataContent.IAPType iAPType { get { return iAPDataContent.type; } }
    public int diamond { get { return iAPDataContent.diamond; } }
    public string title { get { return StringDefine.Translate(iAPDataContent.name); } }
    public string priceTag { get { return iAPDataContent.price; } }
    public bool isStarterKit { get { return iAPDataContent.starterKit; } }
    public bool isSubscriptionKit { get { return iAPDataContent.subscription; } }
    public bool isDiamondStoreProduct { get { return iAPDataContent.diamondStore; } }
    public bool isLoginShow { get { return iAPDataContent.loginShow; } }
    public DateTime expireTime { get { return iAPDataContent.expireDate.ToDateTime(); } }

    /// <summary>On sale now: its sale period (when it has one) holds the server's time.</summary>
    public bool isValid
    {
        get
        {
            DateTime now = TimerController.getInstance().getCurrentTime();
            if (!string.IsNullOrEmpty(iAPDataContent.startDate) && iAPDataContent.startDate.ToDateTime() > now)
                return false;
            if (!string.IsNullOrEmpty(iAPDataContent.endDate) && iAPDataContent.endDate.ToDateTime() < now)
                return false;
            return true;
        }
    }

    public List<UserAsset> rewards { get; private set; }

    public void UpdateIAPRewards(List<UserAsset> rewards)
    {
        this.rewards = rewards;
    }
}
