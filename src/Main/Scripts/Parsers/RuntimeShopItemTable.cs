/*
 * Keeps shop items as UIShopItemData keyed by shopItemID, built from server ShopItemData and
 * passed to the base table. Alongside this, it records in updatedShopIDs which shops had items
 * updated or deleted.
 */
using System.Collections.Generic;

public class RuntimeShopItemTable : RuntimeDBTable<UIShopItemData>
{
    /// <summary>
    /// Distinct shop IDs taken from updates and deletes, each added at most once; nothing in this
    /// class clears it.
    /// </summary>
    public List<int> updatedShopIDs = new List<int>();

    public RuntimeShopItemTable()
    {
    }

    public override int GetID(UIShopItemData data)
    {
        return data.shopItemID;
    }

    public void DataReplace(List<ShopItemData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<ShopItemData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIShopItemData> shopItems = new List<UIShopItemData>();
        foreach (ShopItemData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            shopItems.Add(new UIShopItemData(data));
            // The Contains check keeps each shopID once; example: three items of shop 7 add 7 a
            // single time.
            if (updatedShopIDs.Contains(data.shopID) == false)
            {
                updatedShopIDs.Add(data.shopID);
            }
        }

        base.DataUpdate(shopItems);
    }

    public void DataDelete(List<ShopItemData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (ShopItemData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            // A delete item gives its shopItemID, so the shop is read from the stored entry in
            // dataDict before base.DataDelete runs; IDs not in the table add no shop but are still
            // passed on.
            if (dataDict.ContainsKey(data.shopItemID) && updatedShopIDs.Contains(dataDict[data.shopItemID].shopID) == false)
            {
                updatedShopIDs.Add(dataDict[data.shopItemID].shopID);
            }
            dataIDs.Add(data.shopItemID);
        }

        base.DataDelete(dataIDs);
    }

    public override object GetRawObject(UIShopItemData data)
    {
        return data.shopItemServerData;
    }
}
