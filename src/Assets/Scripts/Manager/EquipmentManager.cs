/*
 * Returns the equipment bag rows from the runtime database: either the table's own list, so
 * changes to it change the table, or a new list filtered by a predicate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipmentManager
{
    public static List<UIEquipmentData> ListInventory()
    {                
        return Game.runtimeData.db.equipmentBagTable.dataList;
    }

    public static List<UIEquipmentData> ListInventory(Predicate<UIEquipmentData> match)
    {
        return Game.runtimeData.db.equipmentBagTable.dataList.FindAll(match);
    }
}
