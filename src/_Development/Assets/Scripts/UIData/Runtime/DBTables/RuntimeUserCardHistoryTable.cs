/*
 * Stores plain int values, and each value serves as its own key and its own raw object.
 */
using UnityEngine;

public class RuntimeUserCardHistoryTable : RuntimeDBTable<int>
{
    public RuntimeUserCardHistoryTable() : base()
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
