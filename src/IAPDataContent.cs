using System;
using System.Collections.Generic;

/// <summary>
/// A purchase package: its store product, what it gives and when it is sold.
/// </summary>
[Serializable]
public class IAPDataContent
{
    public enum IAPType
    {
        CONSUMABLE
    }

    public int iapPackageID;
    public string productID;
    public string name;
    /// <summary>The price as the store shows it.</summary>
    public string price;
    public IAPType type;
    public int diamond;
    public bool starterKit;
    public bool subscription;
    public bool diamondStore;
    public bool loginShow;
    public string startDate;
    public string endDate;
    public string expireDate;

    /// <summary>The price the player pays, as the store shows it.</summary>
    public string actualPrice
    {
        get { return price; }
    }

    /// <summary>
    /// Runs the name through StringDefine.TranslateOriginal on every read. Nothing is cached here,
    /// unlike the origName of IapRecordData.
    /// </summary>
    public string origName
    {
        get { return StringDefine.TranslateOriginal(name); }
    }
}
