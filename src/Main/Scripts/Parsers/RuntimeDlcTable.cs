/*
 * Keeps downloadable content entries as DLC.Data keyed by resourceID, built from server
 * DlContentSyncData, and offers lookups by file name and pack ID. Updates skip null items and
 * items whose name starts with '#'. Deletes skip only null items. GetNotFinishedDLCs checks each
 * entry against the download record collection in the shared runtime DB.
 */
using DLC;
using System.Collections.Generic;
using System.Linq;

public class RuntimeDlcTable : RuntimeDBTable<DLC.Data>
{
    public RuntimeDlcTable()
    {
    }

    public override int GetID(DLC.Data data)
    {
        return data.resourceID;
    }

    public void DataReplace(List<DlContentSyncData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<DlContentSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<DLC.Data> dataList = new List<DLC.Data>();
        foreach (DlContentSyncData data in datas)
        {
            // A name starting with '#' keeps that item out of the table on update, while a delete
            // carrying the same resourceID still goes through.
            if (data == null || data.name.StartsWith("#"))
            {
                continue;
            }

            dataList.Add(new DLC.Data(data));
        }

        base.DataUpdate(dataList);
    }

    public void DataDelete(List<DlContentSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (DlContentSyncData package in datas)
        {
            if (package == null)
            {
                continue;
            }

            dataIDs.Add(package.resourceID);
        }

        base.DataDelete(dataIDs);
    }

    public override object GetRawObject(DLC.Data data)
    {
        return data.dlcServerData;
    }

    public DLC.Data GetByFilename(string fileName)
    {
        return Find(x=>x.fileName == fileName);
    }

    /// <summary>
    /// Keeps dataList order; the local list shadows the dataList field, so this.dataList is needed
    /// to reach the table's own entries.
    /// </summary>
    public List<DLC.Data> GetNotFinishedDLCs()
    {
        List<DLC.Data> dataList = new List<DLC.Data>();
        foreach (var data in this.dataList)
        {
            if (!Game.runtimeData.db.downloadRecordCollection.IsMatchRecord(data))
            {
                dataList.Add(data);
            }
        }
        return dataList;
    }

    /// <summary>
    /// Filters on packID rather than on the resourceID key, scanning packageIDs with List.Contains
    /// for every entry.
    /// </summary>
    public List<DLC.Data> GetByPackIDs(List<int> packageIDs)
    {
        return FindAll(x => packageIDs.Contains(x.packID));
    }

    public DLC.Data GetByPackID(int packageID)
    {
        return Find(x => x.packID == packageID);
    }
}
