/// <summary>
/// Table of ChapterExplorerItemStaticInfo keyed by explorerItemID, with each entry stored without
/// conversion and serving as its own raw object.
/// </summary>
public class RuntimeExplorerItemTable : RuntimeDBTable<ChapterExplorerItemStaticInfo>
{
    public RuntimeExplorerItemTable()
    {
    }

    public override int GetID(ChapterExplorerItemStaticInfo data)
    {
        return data.explorerItemID;
    }

    public override object GetRawObject(ChapterExplorerItemStaticInfo data)
    {
        return data;
    }
}
