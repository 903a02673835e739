/*
 * Stores UserStageRankRewardSyncData entries unwrapped, keyed by stageRankRewardID cast to int,
 * and each entry is returned as its own raw object.
 */
using UnityEngine;

public class RuntimeUserStageRankRewardTable : RuntimeDBTable<UserStageRankRewardSyncData>
{
    public RuntimeUserStageRankRewardTable() : base()
    {
    }
    public override int GetID(UserStageRankRewardSyncData data)
    {
        return (int)data.stageRankRewardID;
    }
    
    public override object GetRawObject(UserStageRankRewardSyncData data)
    {
        return data;
    }
}
