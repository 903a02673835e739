/*
 * Stores StageRankData entries unwrapped, keyed by stageRankID cast to int, and each entry is its
 * own raw object.
 */
using UnityEngine;

public class RuntimeStageRankTable : RuntimeDBTable<StageRankData>
{
    public RuntimeStageRankTable() : base()
    {
    }
    public override int GetID(StageRankData data)
    {
        return (int)data.stageRankID;
    }
    
    public override object GetRawObject(StageRankData data)
    {
        return data;
    }
}
