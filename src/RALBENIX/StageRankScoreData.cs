using System;
using System.Collections.Generic;

[Serializable]
public class StageRankScoreData
{
    public int stageRankScoreID;
}
