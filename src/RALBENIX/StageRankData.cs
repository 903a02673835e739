using System;
using System.Collections.Generic;

[Serializable]
public class StageRankData
{
    public int stageRankID;
}
