/*
 * Stores bare int values, and each one serves as its own key and is returned as its own raw
 * object.
 */
using UnityEngine;

public class RuntimeUserEquipmentHistoryTable : RuntimeDBTable<int>
{
    public RuntimeUserEquipmentHistoryTable() : base()
    {
    }
    
    public override int GetID(int data)
    {
        return data;
    }
    
    public override object GetRawObject(int data)
    {
        return data;
    }
}
