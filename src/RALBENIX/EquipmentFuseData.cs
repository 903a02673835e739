using System;
using System.Collections.Generic;

[Serializable]
public class EquipmentFuseData
{
    public int equipmentFuseID;
}
