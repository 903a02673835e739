/// <summary>
/// Stores gift records keyed by giftID, each returned unchanged as its own raw object.
/// </summary>
public class RuntimeGiftTable : RuntimeDBTable<GiftData>
{
    public RuntimeGiftTable()
    {
    }

    public override int GetID(GiftData data)
    {
        return data.giftID;
    }

    public override object GetRawObject(GiftData data)
    {
        return data;
    }
}
