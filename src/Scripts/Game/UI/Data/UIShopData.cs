using System;
using System.Collections.Generic;

public class UIShopData
{
    public UIShopData(ShopData shopServerData)
    {
        this.shopServerData = shopServerData;
    }

    public ShopData shopServerData { get; private set; }

    public int shopID { get { return shopServerData.shopID; } }
    public ShopData.ShopType shopType { get { return shopServerData.type; } }

    /// <summary>The tutorial dialogue group shown in this shop.</summary>
    public int livClassroomGroupID;

    public List<UIShopItemData> shopItems { get; private set; }

    public void UpdateShopItems(List<UIShopItemData> shopItems)
    {
        this.shopItems = shopItems;
    }
}
