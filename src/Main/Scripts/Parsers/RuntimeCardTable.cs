/*
 * Keeps hero cards as UIHeroData keyed by cardID, built from server BagHeroes and passed to the
 * base RuntimeDBTable. Replace calls CleanAll and then DataUpdate. Update and delete ignore a null
 * list and skip null items. GetRawObject hands back the heroServerData held by each entry.
 */
using System.Collections.Generic;

public class RuntimeCardTable : RuntimeDBTable<UIHeroData>
{
    public RuntimeCardTable()
    {
    }

    public override int GetID(UIHeroData data)
    {
        return data.cardID;
    }

    public void DataReplace(List<BagHeroes> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<BagHeroes> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIHeroData> cardes = new List<UIHeroData>();
        foreach (BagHeroes data in datas)
        {
            if (data == null)
            {
                continue;
            }

            cardes.Add(new UIHeroData(data));
        }

        base.DataUpdate(cardes);
    }

    /// <summary>
    /// Only cardID is read from each item to build the ID list for the base delete.
    /// </summary>
    public void DataDelete(List<BagHeroes> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (BagHeroes data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.cardID);
        }

        base.DataDelete(dataIDs);
    }

    public override object GetRawObject(UIHeroData data)
    {
        return data.heroServerData;
    }
}
