/*
 * Keeps UI skill records built from server skill sync data and keyed by skillID. Update wraps each
 * non-null sync object in a UISkillData, and delete collects only the skillIDs. Both then pass the
 * batch to the base table.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeSkillTable : RuntimeDBTable<UISkillData>
{
    public RuntimeSkillTable() : base()
    {
    }
    public override int GetID(UISkillData data)
    {
        return data.skillID;
    }

    /// <summary>
    /// Order matters here: CleanAll runs first and the incoming list is applied after it. A null
    /// list still runs CleanAll, and DataUpdate then returns without adding anything.
    /// </summary>
    public void DataReplace(List<SkillSyncData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<SkillSyncData> datas)
    {
        if (datas==null)
        {
            return;
        }

        List<UISkillData> updateDatas = new List<UISkillData>();
        foreach (SkillSyncData serverData in datas)
        {
            if (serverData!=null)
            {
                updateDatas.Add(new UISkillData(serverData));
            }
        }

        base.DataUpdate(updateDatas);
    }
    public void DataDelete(List<SkillSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        //批量移除
        List<int> deleteIds = new List<int>();
        foreach (SkillSyncData serverData in datas)
        {
            if (serverData != null)
            {
                deleteIds.Add(serverData.skillID);
            }
        }

        base.DataDelete(deleteIds);
    }
    public override object GetRawObject(UISkillData data)
    {
        return data.skillServerData;
    }
}
