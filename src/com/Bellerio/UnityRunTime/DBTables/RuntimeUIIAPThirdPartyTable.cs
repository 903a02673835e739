/*
 * Stores UIIAPThirdPartyData entries unwrapped, keyed by packageID cast to int, and returns each
 * entry as its own raw object.
 */
using UnityEngine;

public class RuntimeUIIAPThirdPartyTable : RuntimeDBTable<UIIAPThirdPartyData>
{
    public RuntimeUIIAPThirdPartyTable() : base()
    {
    }
    public override int GetID(UIIAPThirdPartyData data)
    {
        return (int)data.packageID;
    }
    
    public override object GetRawObject(UIIAPThirdPartyData data)
    {
        return data;
    }
}
