/*
 * Keeps shops as UIShopData keyed by shopID, built from server ShopData. Replace, update and
 * delete follow the same pattern as the other tables: CleanAll before update on replace, null
 * lists ignored, null items skipped, and results handed to the base table. GetRawObject returns
 * the shopServerData on each entry.
 */
using System.Collections.Generic;

public class RuntimeShopTable : RuntimeDBTable<UIShopData>
{
    public RuntimeShopTable()
    {
    }

    public override int GetID(UIShopData data)
    {
        return data.shopID;
    }

    public void DataReplace(List<ShopData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<ShopData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIShopData> shops = new List<UIShopData>();
        foreach (ShopData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            shops.Add(new UIShopData(data));
        }

        base.DataUpdate(shops);
    }

    /// <summary>
    /// Only shopID is read from each item to build the ID list for the base delete.
    /// </summary>
    public void DataDelete(List<ShopData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (ShopData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.shopID);
        }

        base.DataDelete(dataIDs);
    }

    /// <summary>
    /// Searches on shopType, which is not the shopID key, and returns whatever the base Find
    /// yields.
    /// </summary>
    public UIShopData FindShopByType(ShopData.ShopType shopType)
    {
        return Find(x => x.shopType == shopType);
    }

    public override object GetRawObject(UIShopData data)
    {
        return data.shopServerData;
    }
}
