/*
 * Stores UserStageRankSyncData entries unwrapped, and GetRawObject returns each entry itself.
 */
using UnityEngine;

public class RuntimeUserStageRankTable : RuntimeDBTable<UserStageRankSyncData>
{
    public RuntimeUserStageRankTable() : base()
    {
    }
    public override int GetID(UserStageRankSyncData data)
    {
        return -1;
    }
    
    public override object GetRawObject(UserStageRankSyncData data)
    {
        return data;
    }
}
