using System;
using System.Collections.Generic;

public class UIEquipmentFuseData
{
    public UIEquipmentFuseData(EquipmentFuseData fuseServerData, List<EquipmentFuseItemsData> fuseItems)
    {
        this.fuseServerData = fuseServerData;
        this.fuseItems = fuseItems;
    }

    public EquipmentFuseData fuseServerData { get; private set; }
    public List<EquipmentFuseItemsData> fuseItems { get; private set; }

    public int fuseID { get { return fuseServerData.equipmentFuseID; } }
    public int equipmentID { get { return fuseServerData.equipmentID; } }
}
