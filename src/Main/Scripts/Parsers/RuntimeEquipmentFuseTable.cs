/// <summary>
/// Table of fuse entries keyed by fuseID, with each UIEquipmentFuseData stored and returned as its
/// own raw object.
/// </summary>
public class RuntimeEquipmentFuseTable : RuntimeDBTable<UIEquipmentFuseData>
{
    public RuntimeEquipmentFuseTable()
    {
    }

    public override int GetID(UIEquipmentFuseData data)
    {
        return data.fuseID;
    }

    public override object GetRawObject(UIEquipmentFuseData data)
    {
        return data;
    }
}
