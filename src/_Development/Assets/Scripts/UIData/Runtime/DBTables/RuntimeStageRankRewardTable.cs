/*
 * Stores StageRankRewardData entries unwrapped, keyed by stageRankRewardID cast to int, and each
 * entry is its own raw object.
 */
using UnityEngine;

public class RuntimeStageRankRewardTable : RuntimeDBTable<StageRankRewardData>
{
    public RuntimeStageRankRewardTable() : base()
    {
    }
    public override int GetID(StageRankRewardData data)
    {
        return (int)data.stageRankRewardID;
    }
    
    public override object GetRawObject(StageRankRewardData data)
    {
        return data;
    }
}
