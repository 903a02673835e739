/*
 * Holds stage mission records built from StageMissionSyncData. It supports replace, batch update
 * and batch delete, and lets callers pull the missions that belong to one stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeStageMissionTable : RuntimeDBTable<UIStageMissionData>
{
    public RuntimeStageMissionTable() : base()
    {
    }
    public override int GetID(UIStageMissionData data)
    {
        return data.missionID;
    }

    /// <summary>
    /// A null list still runs CleanAll, and DataUpdate then returns without adding anything.
    /// </summary>
    public void DataReplace(List<StageMissionSyncData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }
    

    public void DataUpdate(List<StageMissionSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIStageMissionData> updateDatas = new List<UIStageMissionData>();
        foreach (var serverData in datas)
        {
            if (serverData!=null)
            {
                updateDatas.Add(new UIStageMissionData(serverData));
            }
        }

        base.DataUpdate(updateDatas);
    }
    public void DataDelete(List<StageMissionSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        //批量移除
        List<int> deleteIds = new List<int>();
        foreach (var serverData in datas)
        {
            if (serverData != null)
            {
                // Delete keys come from stageMissionID on the sync data, while GetID reads
                // missionID on the wrapped record, so the two must hold the same number for a
                // delete to match.
                deleteIds.Add(serverData.stageMissionID);
            }
        }

        base.DataDelete(deleteIds);
    }

    /// <summary>
    /// Runs FindAll with a stageID match and returns its result list.
    /// </summary>
    public List<UIStageMissionData> FindAllByStageID(int stageID)
    {
        return this.FindAll(x => x.stageID == stageID);
    }

    public override object GetRawObject(UIStageMissionData data)
    {
        return data.stageMissionServerData;
    }
}
