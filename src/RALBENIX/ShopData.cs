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
    /// <summary>The shop's items (filled from the shop items table when the shop is looked up).</summary>
    [NonSerialized] public System.Collections.Generic.List<ShopItemData> itemList = new System.Collections.Generic.List<ShopItemData>();
}
