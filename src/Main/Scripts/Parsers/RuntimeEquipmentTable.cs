/*
 * Keeps equipment as UIEquipmentData keyed by equipmentID, built from server EquipBagSyncData and
 * passed to the base table. DataReplace calls CleanAll and then DataUpdate. Update and delete
 * ignore a null list and skip null items. GetRawObject returns the equipmentServerData kept on
 * each entry.
 */
using System.Collections.Generic;

public class RuntimeEquipmentTable : RuntimeDBTable<UIEquipmentData>
{
    public RuntimeEquipmentTable()
    {
    }

    public override int GetID(UIEquipmentData data)
    {
        return data.equipmentID;
    }

    public void DataReplace(List<EquipBagSyncData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<EquipBagSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIEquipmentData> equipments = new List<UIEquipmentData>();
        foreach (EquipBagSyncData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            equipments.Add(new UIEquipmentData(data));
        }

        base.DataUpdate(equipments);
    }

    /// <summary>
    /// Only equipmentID is read from each item to build the ID list for the base delete.
    /// </summary>
    public void DataDelete(List<EquipBagSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (EquipBagSyncData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.equipmentID);
        }

        base.DataDelete(dataIDs);
    }

    public override object GetRawObject(UIEquipmentData data)
    {
        return data.equipmentServerData;
    }
}
