using System;
using System.Collections.Generic;

[Serializable]
public class EquipmentFuseItemsData
{
    /// <summary>
    /// The same key name as EquipmentFuseData.equipmentFuseID.
    /// </summary>
    public int equipmentFuseID;
}
