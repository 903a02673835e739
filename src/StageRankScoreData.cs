using System;
using System.Collections.Generic;

[Serializable]
public class StageRankScoreData
{
    /// <summary>
    /// A score rule of the ranking event stageRankID.
    /// </summary>
    public int stageRankScoreID;
    public int stageRankID;
    public int type;
    public string description;
}
