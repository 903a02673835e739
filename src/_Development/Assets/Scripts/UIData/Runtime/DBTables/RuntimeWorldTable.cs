/*
 * Holds world records built from WorldStaticInfo and keyed by worldId, and appends the worldID of
 * every deleted entry to removedWorldIDs. Replace calls CleanAll first and then reuses the update
 * path, which wraps each non-null info object in a UIWorldData.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeWorldTable : RuntimeDBTable<UIWorldData>
{
    //删除的WORLD系列的ID
    public List<int> removedWorldIDs = new List<int>();

    public RuntimeWorldTable() : base()
    {
    }
    public override int GetID(UIWorldData data)
    {
        return data.worldId;
    }

    public void DataReplace(List<WorldStaticInfo> datas)
    {
        this.CleanAll();
        this.DataUpdate(datas);
    }
    public void DataUpdate(List<WorldStaticInfo> datas)
    {
        if (datas==null)
        {
            return;
        }

        List<UIWorldData> updateDatas = new List<UIWorldData>();
        foreach (WorldStaticInfo serverData in datas)
        {
            if (serverData!=null)
            {
                updateDatas.Add(new UIWorldData(serverData));
            }
        }

        base.DataUpdate(updateDatas);
    }
    public void DataDelete(List<WorldStaticInfo> datas)
    {
        if (datas == null)
        {
            return;
        }
        //批量移除
        List<int> deleteIds = new List<int>();
        foreach (WorldStaticInfo serverData in datas)
        {
            if (serverData != null)
            {
                // The same worldID goes both to the base delete batch and to removedWorldIDs, so
                // that list holds exactly the IDs sent to base.DataDelete, accumulated across
                // calls.
                deleteIds.Add(serverData.worldID);
                removedWorldIDs.Add(serverData.worldID);
            }
        }

        base.DataDelete(deleteIds);
    }
    public override object GetRawObject(UIWorldData data)
    {
        return data.worldServerData;
    }
}
