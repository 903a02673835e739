using System;
using System.Collections.Generic;

[Serializable]
public class EquipmentFuseData
{
    /// <summary>
    /// The same key name as EquipmentFuseItemsData.equipmentFuseID.
    /// </summary>
    public int equipmentFuseID;
    /// <summary>The equipment this recipe merges.</summary>
    public int equipmentID;
}
