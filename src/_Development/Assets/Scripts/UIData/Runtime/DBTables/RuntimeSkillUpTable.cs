/*
 * Holds skill-up entries keyed by a pair of rarities folded into one int. GetID, DataDelete and
 * FindByRarity must agree on that pair. FindByRarity falls back to a new UISkillUpData when the
 * pair is absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeSkillUpTable : RuntimeDBTable<UISkillUpData>
{
    public RuntimeSkillUpTable() : base()
    {
    }
    public override int GetID(UISkillUpData data)
    {
        // Packs the two values as rarity*10000+useRarity; for example, rarity 3 and useRarity 5
        // give 30005. Keys stay distinct only while useRarity is between 0 and 9999.
        return data.rarity * 10000 + data.useRarity;
    }

    public void DataReplace(List<SkillUpSyncData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<SkillUpSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UISkillUpData> updateDatas = new List<UISkillUpData>();
        foreach (SkillUpSyncData serverData in datas)
        {
            if (serverData != null)
            {
                updateDatas.Add(new UISkillUpData(serverData));
            }
        }

        base.DataUpdate(updateDatas);
    }

    public void DataDelete(List<SkillUpSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        //批量移除
        List<int> deleteIds = new List<int>();
        foreach (SkillUpSyncData serverData in datas)
        {
            if (serverData != null)
            {
                // Rebuilds the same key as GetID from the sync data, so both formulas must change
                // together or deletes will not match stored entries.
                deleteIds.Add(serverData.rarity * 10000 + serverData.useRarity);
            }
        }

        base.DataDelete(deleteIds);
    }

    public UISkillUpData FindByRarity(int rarity,int useRarity)
    {
        UISkillUpData data = Find(x => x.rarity == rarity && x.useRarity == useRarity);
        if (data == null)
        {
            data = new UISkillUpData(rarity, useRarity);
        }

        return data;
    }

    public override object GetRawObject(UISkillUpData data)
    {
        return data.skillUpServerData;
    }
}
