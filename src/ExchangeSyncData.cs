using System;
using System.Collections.Generic;

/// <summary>
/// An exchange (a bounty) of the exchange shop: what the trade gives, what it takes, its tab, how many trades are
/// left (stock; -1: unlimited) and until when it runs.
/// </summary>
[Serializable]
public class ExchangeSyncData
{
    /// <summary>A user asset as the server sends it: its type and values (heroes and equipments: ID, level, quantity).</summary>
    [Serializable]
    public class Asset
    {
        public UserAsset.Type type;
        public long[] values;
    }

    public int exchangeID;
    public string name;
    public ExchangeCatagory catagory;
    public ShopItemData.ShopItemStatus status;
    public Asset reward;
    public List<Asset> requirements;
    /// <summary>
    /// Starts at -1 (unlimited) unless a value is written over it.
    /// </summary>
    public int stock = -1;
    public string endDate;

    public string translatedName
    {
        get { return StringDefine.Translate(name); }
    }

    public string origName
    {
        get { return StringDefine.TranslateOriginal(name); }
    }

    DateTime __endDateTime = DateTime.MinValue;
    public DateTime endDateTime
    {
        get
        {
            // MinValue marks "not parsed yet", so the first parse is cached and later edits to
            // endDate are not seen; a parse that itself yields MinValue is redone on every read.
            if (__endDateTime == DateTime.MinValue)
                __endDateTime = endDate.ToDateTime();
            return __endDateTime;
        }
    }
}
