using System;

/// <summary>
/// What this device holds of one content file: where it is read from, and the hash it was downloaded with.
/// </summary>
[Serializable]
public class DownloadRecordData
{
    public enum Type
    {
        NONE,
        RESOURCE,
        DLC,
        NON_MANAGE
    }

    public string fileName;
    public string hash;
    public string diskFullpath;
    public string resourcePath;
    public Type type = Type.NONE;

    public DownloadRecordData(string fileName)
    {
        this.fileName = fileName;
    }

    /// <summary>The file is one the app ships with in its resources.</summary>
    public void SetupByPreloadResources(GameConfig_PreloadResources.Resource item)
    {
        fileName = item.fileName;
        hash = item.hash;
        resourcePath = item.resourceName;
        type = Type.RESOURCE;
    }

    public bool IsMatchPreloadResourceRecord(GameConfig_PreloadResources.Resource item)
    {
        return hash == item.hash && resourcePath == item.resourceName;
    }
}
