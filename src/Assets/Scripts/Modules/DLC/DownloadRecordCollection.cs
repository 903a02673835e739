using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The records of the content files on this device, kept in a JSON file beside the downloaded content.
/// </summary>
[Serializable]
public class DownloadRecordCollection
{
    public List<DownloadRecordData> records = new List<DownloadRecordData>();

    static string path
    {
        get { return Path.Combine(Application.persistentDataPath, "download_records.json"); }
    }

    public static DownloadRecordCollection Read()
    {
        DownloadRecordCollection collection = null;
        if (File.Exists(path))
        {
            collection = JsonUtility.FromJson<DownloadRecordCollection>(File.ReadAllText(path));
        }
        return collection ?? new DownloadRecordCollection();
    }

    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonUtility.ToJson(this));
    }

    /// <summary>The record of a file; a record of type NONE when the device has no such file.</summary>
    public DownloadRecordData FindRecord(string fileName)
    {
        DownloadRecordData record = records.Find(x => x.fileName == fileName);
        return record ?? new DownloadRecordData(fileName);
    }

    public void AddRecord(DownloadRecordData record, bool save = true)
    {
        records.RemoveAll(x => x.fileName == record.fileName);
        records.Add(record);
        if (save)
        {
            Save();
        }
    }

    /// <summary>Records a file just downloaded.</summary>
    public void AddRecord(DLC.DownloadHandler handler)
    {
        DownloadRecordData record = new DownloadRecordData(handler.name);
        record.hash = handler.dlcData.hash;
        record.diskFullpath = handler.diskPath;
        record.type = handler.isNonManageDLC ? DownloadRecordData.Type.NON_MANAGE : DownloadRecordData.Type.DLC;
        AddRecord(record, false);
    }

    public void RemoveRecord(string fileName, bool save = true)
    {
        records.RemoveAll(x => x.fileName == fileName);
        if (save)
        {
            Save();
        }
    }

    /// <summary>Whether the device holds this version of the file.</summary>
    public bool IsMatchRecord(DlContentSyncData dlc)
    {
        DownloadRecordData record = FindRecord(dlc.file);
        return record.type != DownloadRecordData.Type.NONE && record.hash == dlc.hash;
    }

    public bool IsMatchRecord(DLC.Data data)
    {
        return IsMatchRecord(data.dlcServerData);
    }
}
