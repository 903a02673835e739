/*
 * Keeps the player's bag heroes as UIHeroData keyed by bagID, built from server BagHeroes after
 * Parse fills in team and evolution data from the DB singleton. The card table keys the same
 * UIHeroData type by cardID, while entries here are per bag slot. It also lists candidate break
 * materials for a given hero.
 */
using System.Collections.Generic;

public class RuntimeHeroData : RuntimeDBTable<UIHeroData>
{
    public RuntimeHeroData()
    {
    }

    public override int GetID(UIHeroData data)
    {
        return data.bagID;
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

        List<UIHeroData> heroes = new List<UIHeroData>();
        foreach (BagHeroes data in datas)
        {
            if (data == null)
            {
                continue;
            }

            heroes.Add(new UIHeroData(Parse(data)));
        }

        base.DataUpdate(heroes);
    }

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

            dataIDs.Add(data.bagID);
        }

        base.DataDelete(dataIDs);
    }

    /// <summary>
    /// Returns null for a bagID of zero or below and the item unchanged once isExtraDataSetup is
    /// true; otherwise it writes team and haveEvo onto the same object and returns it.
    /// </summary>
    private BagHeroes Parse(BagHeroes rawData)
    {
        if (rawData.bagID <= 0)
        {
            return null;
        }
        if (rawData.isExtraDataSetup)
        {
            return rawData;
        }
        rawData.team = DB.GetInstance().getTeamByBagId(rawData.bagID); // 파티 정보 추가
        rawData.haveEvo = DB.GetInstance().hasEvolution(rawData.bagID);
        return rawData;
    }

    public override object GetRawObject(UIHeroData data)
    {
        return data.heroServerData;
    }

    /// <summary>
    /// Keeps heroes other than the target, compared by bagID, that have canBeBreak set and share
    /// the target's rarity.
    /// </summary>
    public List<UIHeroData> GetBreakMaterials(UIHeroData breakTargetHero)
    {
        return FindAll(x => x.bagID != breakTargetHero.bagID && x.canBeBreak && x.rarity == breakTargetHero.rarity);
    }
}
