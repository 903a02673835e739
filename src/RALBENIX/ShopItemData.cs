using System;
using System.Collections.Generic;

[Serializable]
public class ShopItemData
{
    public int shopItemID;
    public int shopID;
    /// <summary>The price (or the quantity, as the shop's type says).</summary>
    public int amount;
}
