/*
 * Stores StageRankScoreData entries unwrapped, keyed by stageRankScoreID cast to int, and returns
 * each entry as its own raw object.
 */
using UnityEngine;

public class RuntimeStageRankScoreTable : RuntimeDBTable<StageRankScoreData>
{
    public RuntimeStageRankScoreTable() : base()
    {
    }
    public override int GetID(StageRankScoreData data)
    {
        return (int)data.stageRankScoreID;
    }
    
    public override object GetRawObject(StageRankScoreData data)
    {
        return data;
    }
}
