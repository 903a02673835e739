/*
 * Holds per-card skill-up records built from HeroSkillUpData and keyed by each card's bagID.
 * Update wraps each non-null sync object in a UISkillUpRecordData, and delete collects bagIDs.
 * FindByBagID gives callers a record for any bag ID, whether it is found or freshly built.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeSkillUpRecordTable : RuntimeDBTable<UISkillUpRecordData>
{
    public RuntimeSkillUpRecordTable() : base()
    {
    }
    public override int GetID(UISkillUpRecordData data)
    {
        return data.bagID;
    }

    public void DataReplace(List<HeroSkillUpData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<HeroSkillUpData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UISkillUpRecordData> updateDatas = new List<UISkillUpRecordData>();
        foreach (HeroSkillUpData serverData in datas)
        {
            if (serverData != null)
            {
                updateDatas.Add(new UISkillUpRecordData(serverData));
            }
        }

        base.DataUpdate(updateDatas);
    }

    public void DataDelete(List<HeroSkillUpData> datas)
    {
        if (datas == null)
        {
            return;
        }

        //批量移除
        List<int> deleteIds = new List<int>();
        foreach (HeroSkillUpData serverData in datas)
        {
            if (serverData != null)
            {
                deleteIds.Add(serverData.bagID);
            }
        }

        base.DataDelete(deleteIds);
    }
    /// <summary>
    /// ID：卡牌的bagID.
    /// </summary>
    public UISkillUpRecordData FindByBagID(int bagID)
    {
        // A missing bagID yields a new UISkillUpRecordData(bagID) instead of null, so callers need
        // no null check. This method only returns the new record and does not add it to the table.
        UISkillUpRecordData data = Find(x => x.bagID == bagID);
        if (data==null)
        {
            data = new UISkillUpRecordData(bagID);
        }

        return data;
    }

    public override object GetRawObject(UISkillUpRecordData data)
    {
        return data.userSkillUpServerData;
    }
}
