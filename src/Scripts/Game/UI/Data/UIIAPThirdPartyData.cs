using System;

/// <summary>
/// A purchase package sold through a third-party store.
/// </summary>
[Serializable]
public class UIIAPThirdPartyData
{
    public int packageID;
}
