using System;
using System.Collections.Generic;

/// <summary>
/// A ranking event: its stage and kind, its banner, until when the stage can be played and when the event ends.
/// </summary>
[Serializable]
public class StageRankData
{
    /// <summary>
    /// Both dates stay strings as the server sends them.
    /// </summary>
    public int stageRankID;
    public int stageID;
    public Stage.RankStageType type;
    public string banner;
    public string stageEndDate;
    public string endDate;
}
