/// <summary>
/// Stores card evolution sync records keyed by cardID; each record is returned as its own raw
/// object.
/// </summary>
public class RuntimeEvolutionData : RuntimeDBTable<CardEvolutionSyncData>
{
    public RuntimeEvolutionData()
    {
    }

    public override int GetID(CardEvolutionSyncData data)
    {
        return data.cardID;
    }

    public override object GetRawObject(CardEvolutionSyncData data)
    {
        return data;
    }
}
