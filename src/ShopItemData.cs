using System;
using System.Collections.Generic;

[Serializable]
public class ShopItemData
{
    /// <summary>How the shop shows the item: plainly, as hot, or on sale.</summary>
    public enum ShopItemStatus
    {
        NO,
        HOT,
        SALES,
    }

    /// <summary>The kinds of item the older shop pages tell apart.</summary>
    public enum ShopItemType
    {
        BAGSLOT,
        EQUIPSLOT,
    }

    public int shopItemID;
    /// <summary>
    /// Ties the item to the ShopData with the same shopID.
    /// </summary>
    public int shopID;
    /// <summary>The price (or the quantity, as the shop's type says).</summary>
    public int amount;
    public ShopItemStatus status;
    /// <summary>What the item is (a reward of this type, value and level) and the currency it is paid with.</summary>
    public Stage.RewardType rewardType;
    public int value;
    public int level;
    public UserDefine.CurrencyType currency;
    public ShopItemType itemType;
    /// <summary>
    /// Starts true, so an item counts as in stock unless something sets this to false.
    /// </summary>
    public bool hasStock = true;
}
