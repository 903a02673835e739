using System;
using System.Collections.Generic;

/// <summary>
/// A named config entry; name and value are both held as plain strings.
/// </summary>
[Serializable]
public class ConfigSyncData
{
    public string name;
    public string value;
}
