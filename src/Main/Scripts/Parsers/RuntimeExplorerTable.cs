/*
 * Keeps chapter explorers as UIExplorerData keyed by chapterId, built from server
 * ChapterExplorerStaticInfo, and tracks which active explorer ends first. After every non-null
 * update or delete list has been passed to the base table, nearestExplorer is recomputed from
 * dataList.
 */
using System.Collections.Generic;

public class RuntimeExplorerTable : RuntimeDBTable<UIExplorerData>
{
    /// <summary>
    /// Active explorer with the earliest endDate, or null when none is exploring; set only by
    /// CheckNearnestExplorer.
    /// </summary>
    public UIExplorerData nearestExplorer;

    public RuntimeExplorerTable()
    {
    }

    /// <summary>
    /// Uses the chapter ID as the key, so the table holds one explorer entry per chapter.
    /// </summary>
    public override int GetID(UIExplorerData data)
    {
        return data.chapterId;
    }

    public void DataReplace(List<ChapterExplorerStaticInfo> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<ChapterExplorerStaticInfo> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIExplorerData> explorers = new List<UIExplorerData>();
        foreach (ChapterExplorerStaticInfo data in datas)
        {
            if (data == null)
            {
                continue;
            }

            explorers.Add(new UIExplorerData(data));
        }

        base.DataUpdate(explorers);

        CheckNearnestExplorer();
    }

    public void DataDelete(List<ChapterExplorerStaticInfo> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (ChapterExplorerStaticInfo data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.chapterID);
        }

        base.DataDelete(dataIDs);

        CheckNearnestExplorer();
    }

    /// <summary>
    /// Linear scan that starts from null, takes the first entry with isExplorering set and replaces
    /// it only on a strictly earlier endDate, so ties go to the entry earlier in dataList; example:
    /// end dates 10:00, 09:00, 09:00 pick the second entry.
    /// </summary>
    private void CheckNearnestExplorer()
    {
        nearestExplorer = null;
        foreach (UIExplorerData explorerData in dataList)
        {
            if (explorerData.isExplorering)
            {
                if (nearestExplorer == null)
                {
                    nearestExplorer = explorerData;
                }
                else if (explorerData.endDate < nearestExplorer.endDate)
                {
                    nearestExplorer = explorerData;
                }
            }
        }
    }

    public override object GetRawObject(UIExplorerData data)
    {
        return data.explorerServerData;
    }
}
