/// <summary>
/// Table of BaseData keyed by baseID, with each entry serving as its own raw object.
/// </summary>
public class RuntimeCoinTable : RuntimeDBTable<BaseData>
{
    public RuntimeCoinTable()
    {
    }

    public override int GetID(BaseData data)
    {
        return data.baseID;
    }

    public override object GetRawObject(BaseData data)
    {
        return data;
    }
}
