using System;
using System.Collections.Generic;

[Serializable]
public class StageRankRewardData
{
    public int stageRankRewardID;
}
