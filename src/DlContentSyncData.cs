using System;
using System.Collections.Generic;

/// <summary>
/// A downloadable content file: its name, where it is downloaded from, its size and hash, and its pack.
/// </summary>
[Serializable]
public class DlContentSyncData
{
    public int resourceID;
    public int packID;
    public string name;
    public string file;
    public string dlFile;
    public string platform;
    /// <summary>
    /// A long, so sizes beyond the int range still fit.
    /// </summary>
    public long size;
    public string hash;
}
