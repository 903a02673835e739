/*
 * Stores TutorialGroupData entries unwrapped, keyed by gid, and returns each entry as its own raw
 * object.
 */
using UnityEngine;

/// <summary>
/// 玩家教程进度分组;
/// </summary>
public class RuntimeTutorialGroupDataTable : RuntimeDBTable<TutorialGroupData>
{
    public RuntimeTutorialGroupDataTable() : base()
    {
    }
    public override int GetID(TutorialGroupData data)
    {
        return data.gid;
    }
    
    public override object GetRawObject(TutorialGroupData data)
    {
        return data;
    }
}
