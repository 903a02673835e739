using System;
using System.Collections.Generic;

[Serializable]
public class BaseData
{
    public int baseID;
    /// <summary>The base's name (the plain base, which every player has: "base_0").</summary>
    public string name;

    public BaseData()
    {
    }

    /// <summary>
    /// Sets both fields; the parameterless constructor leaves baseID 0 and name null.
    /// </summary>
    public BaseData(int baseID, string name)
    {
        this.baseID = baseID;
        this.name = name;
    }
}
