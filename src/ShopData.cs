using System;

[Serializable]
public class ShopData
{
    public enum ShopType
    {
        NORMAL,
        CANDY,
        GIFT,
        SLOT,
        GACHA,
        SPECIAL,
        CONTINUE,
        MONEY
    }

    public int shopID;
    public ShopType type;
    /// <summary>When the shop's items are refreshed next (as the server sends it), and what a refresh by hand costs.</summary>
    public string refreshDate;
    /// <summary>
    /// amount and currency are the price and coin of a refresh by hand, as the comment on
    /// refreshDate says.
    /// </summary>
    public int amount;
    public UserDefine.CurrencyType currency;
    /// <summary>The shop's items (filled from the shop items table when the shop is looked up).</summary>
    [NonSerialized] public System.Collections.Generic.List<ShopItemData> itemList = new System.Collections.Generic.List<ShopItemData>();

    /// <summary>
    /// Parsed again from refreshDate on every read and never cached, so setting refreshDate moves
    /// this date at once.
    /// </summary>
    public DateTime nextAutoRefreshDate
    {
        get { return refreshDate.ToDateTime(); }
    }
}
