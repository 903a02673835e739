using System;
using System.Collections.Generic;

[Serializable]
public class EquipmentUpgradeSyncData
{
    public int equipmentID;
    public int level;
    /// <summary>
    /// Stored per equipmentID and level pair.
    /// </summary>
    public int money;
}
