/*
 * Holds stage records built from StageStaticInfo and keyed by stageId, and logs what each change
 * touched in three public ID lists. Updates append chapter IDs and deletes append removed stage
 * IDs. Inserts append new stage IDs before running the same update path, and GetNewStages later
 * looks those IDs up by key.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeStageTable : RuntimeDBTable<UIStageData>
{
    //刷新的章节ID
    public List<int> updatedChapterIDs = new List<int>();

    //移除的关卡ID
    public List<int> removedStageIDs = new List<int>();
    
    //新解锁的关卡ID
    public List<int> newStageIDs = new List<int>();

    public RuntimeStageTable() : base()
    {
    }
    public override int GetID(UIStageData data)
    {
        return data.stageId;
    }

    public void DataReplace(List<StageStaticInfo> datas)
    {
        this.CleanAll();
        this.DataUpdate(datas);
    }

    public void DataInsert(List<StageStaticInfo> datas)
    {
        if (datas==null)
        {
            return;
        }
        foreach (StageStaticInfo serverData in datas)
        {
            // The IDs are recorded before DataUpdate runs, and the same list then goes through the
            // normal update path.
            newStageIDs.Add(serverData.stageID);
        }
        DataUpdate(datas);
    }

    public void DataUpdate(List<StageStaticInfo> datas)
    {
        if (datas==null)
        {
            return;
        }

        List<UIStageData> updateDatas = new List<UIStageData>();
        foreach (StageStaticInfo serverData in datas)
        {
            if (serverData!=null)
            {
                updateDatas.Add(new UIStageData(serverData));
                // One chapter ID is appended per stage, so a chapter with three updated stages
                // appears three times in updatedChapterIDs.
                updatedChapterIDs.Add(serverData.chapterID);
            }
        }

        base.DataUpdate(updateDatas);
    }
    public void DataDelete(List<StageStaticInfo> datas)
    {
        if (datas == null)
        {
            return;
        }

        //批量移除
        List<int> deleteIds = new List<int>();
        foreach (StageStaticInfo serverData in datas)
        {
            if (serverData != null)
            {
                deleteIds.Add(serverData.stageID);
                // removedStageIDs receives exactly the IDs that are passed to base.DataDelete, and
                // it accumulates them across calls.
                removedStageIDs.Add(serverData.stageID);
            }
        }

        base.DataDelete(deleteIds);
    }
    /// <summary>
    /// 获取最近才解锁的关卡
    /// </summary>
    public List<UIStageData> GetNewStages()
    {
        // Hands every ID recorded in newStageIDs to FindAllByKey.
        return this.FindAllByKey(this.newStageIDs);
    }
    public override object GetRawObject(UIStageData data)
    {
        return data.stageServerData;
    }
}
