using System;
using System.Collections.Generic;

[Serializable]
public class RewardSyncData
{
    public int rewardID;
    public Stage.RewardType type;
    public int value;
    public string param;

    public RewardSyncData()
    {
    }

    /// <summary>
    /// Copies field by field. Strings are immutable, so the clone shares no changeable state with
    /// cloneData.
    /// </summary>
    public RewardSyncData(RewardSyncData cloneData)
    {
        this.rewardID = cloneData.rewardID;
        this.type = cloneData.type;
        this.value = cloneData.value;
        this.param = cloneData.param;
    }
}
