/*
 * Keeps in-app purchase packages as UIIAPData keyed by packageID, built from server
 * IAPDataContent. It answers store questions from that table: the active subscription and starter
 * kits, diamond products and the offers shown at login. Every package ID seen in an update or
 * delete is appended to updatedIDs. The kit properties search dataList again on every read.
 */
using System.Collections.Generic;
using System;

public class RuntimeIapTable : RuntimeDBTable<UIIAPData>
{
    /// <summary>
    /// Collects IDs from both updates and deletes, duplicates included; nothing in this class
    /// clears it.
    /// </summary>
    public List<int> updatedIDs = new List<int>();

    public RuntimeIapTable()
    {
    }

    public override int GetID(UIIAPData data)
    {
        return data.packageID;
    }

    public void DataReplace(List<IAPDataContent> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<IAPDataContent> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIIAPData> iaps = new List<UIIAPData>();
        foreach (IAPDataContent data in datas)
        {
            if (data == null)
            {
                continue;
            }

            UIIAPData uiData = new UIIAPData(data);
            // Records the ID through GetID, the packageID of the wrapped entry, whereas deletes
            // record iapPackageID from the raw item.
            updatedIDs.Add(GetID(uiData));
            iaps.Add(uiData);
        }

        base.DataUpdate(iaps);
    }

    public void DataDelete(List<IAPDataContent> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (IAPDataContent data in datas)
        {
            if (data == null)
            {
                continue;
            }

            updatedIDs.Add(data.iapPackageID);
            dataIDs.Add(data.iapPackageID);
        }

        base.DataDelete(dataIDs);
    }

    /// <summary>
    /// First valid entry in dataList flagged isSubscriptionKit, or null when there is none.
    /// </summary>
    public UIIAPData subscriptionKit
    {
        get
        {
            return dataList.Find(x => x.isValid == true && x.isSubscriptionKit);
        }
    }

    public bool haveSubscriptionKit
    {
        get
        {
            return subscriptionKit != null;
        }
    }

    public DateTime subscriptionEndDate
    {
        get
        {
            // DateTime.MinValue stands for having no subscription kit.
            return haveSubscriptionKit ? subscriptionKit.expireTime : DateTime.MinValue;
        }
    }

    /// <summary>
    /// Needs a kit whose expireTime is not past; one read searches dataList three times through the
    /// chained properties.
    /// </summary>
    public bool isSubscripting
    {
        get
        {
            return haveSubscriptionKit && subscriptionEndDate.IsPast() == false;
        }
    }

    public UIIAPData starterKit
    {
        get
        {
            return dataList.Find(x => x.isValid == true && x.isStarterKit);
        }
    }

    public bool haveStarterKit
    {
        get
        {
            return starterKit != null;
        }
    }

    public List<UIIAPData> GetAvailableIAPs()
    {
        return FindAll(x => x.isValid);
    }

    /// <summary>
    /// With withPackage true every valid diamond store product is kept; with false only CONSUMABLE
    /// entries granting more than zero diamonds remain, so a 0-diamond item or a non-consumable
    /// type is dropped.
    /// </summary>
    public List<UIIAPData> GetDiamondList(bool withPackage = true)
    {
        List<UIIAPData> list = new List<UIIAPData>();

        foreach (UIIAPData data in FindAll(x => x.isValid && x.isDiamondStoreProduct))
        {
            if (withPackage)
                list.Add(data);
            else
            {
                if (data.diamond > 0 && data.iAPType == IAPDataContent.IAPType.CONSUMABLE)
                    list.Add(data);
            }
        }
        return list;
    }

    public override object GetRawObject(UIIAPData data)
    {
        return data.iAPDataContent;
    }

    /// <summary>
    /// Returns at most two valid isLoginShow entries in FindAll order; the count check runs before
    /// each add, so the loop stops when the third match comes up.
    /// </summary>
    public List<UIIAPData> GetLoginPopupIAPs()
    {
        List<UIIAPData> loginIAPs = new List<UIIAPData>();
        foreach (UIIAPData data in GetAvailableIAPs().FindAll(x => x.isLoginShow))
        {
            if (loginIAPs.Count >= 2)
            {
                break;
            }

            loginIAPs.Add(data);
        }

        return loginIAPs;
    }
}
