using System;
using System.Collections.Generic;

public class UIShopItemData
{
    public UIShopItemData(ShopItemData shopItemServerData)
    {
        this.shopItemServerData = shopItemServerData;
    }

    public ShopItemData shopItemServerData { get; private set; }

    public int shopItemID { get { return shopItemServerData.shopItemID; } }
    public int shopID { get { return shopItemServerData.shopID; } }
}
