using System;
using System.Collections.Generic;

/// <summary>
/// A reward of a ranking event, of one kind (personal, friends', world or rank reward).
/// </summary>
[Serializable]
public class StageRankRewardData
{
    /// <summary>
    /// Links to its event through stageRankID.
    /// </summary>
    public int stageRankRewardID;
    public int stageRankID;
    public Stage.RankRewardType type;
}
