/*
 * Keeps chapters as UIChapterData keyed by chapterId, built from server ChapterStaticInfo and
 * passed to the base table. It also records which worlds were touched by updates and which
 * chapters were deleted. Null lists are ignored and null items are skipped in both directions.
 */
using System.Collections.Generic;

public class RuntimeChapterTable : RuntimeDBTable<UIChapterData>
{
    /// <summary>
    /// Gets one worldID appended per updated chapter, so a world repeats when several of its
    /// chapters arrive in one or more updates; nothing in this class clears it.
    /// </summary>
    public List<int> updatedWorldIDs = new List<int>();
    /// <summary>
    /// Gets each deleted chapterID appended, duplicates included; nothing in this class clears it.
    /// </summary>
    public List<int> removedChapterIDs = new List<int>();

    public RuntimeChapterTable()
    {
    }

    public override int GetID(UIChapterData data)
    {
        return data.chapterId;
    }

    public void DataReplace(List<ChapterStaticInfo> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<ChapterStaticInfo> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIChapterData> chapters = new List<UIChapterData>();
        foreach (ChapterStaticInfo data in datas)
        {
            if (data == null)
            {
                continue;
            }

            chapters.Add(new UIChapterData(data));
            updatedWorldIDs.Add(data.worldID);
        }

        base.DataUpdate(chapters);
    }

    public void DataDelete(List<ChapterStaticInfo> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (ChapterStaticInfo data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.chapterID);
            removedChapterIDs.Add(data.chapterID);
        }

        base.DataDelete(dataIDs);
    }

    public override object GetRawObject(UIChapterData data)
    {
        return data.chapterServerData;
    }
}
