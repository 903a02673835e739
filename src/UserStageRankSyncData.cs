using System;
using System.Collections.Generic;

/// <summary>
/// The player's record in a ranking event: their points and rank, their friends' and the world's points, and
/// their best scores, highest first.
/// </summary>
[Serializable]
public class UserStageRankSyncData
{
    /// <summary>
    /// stageRankID names the ranking event this record belongs to.
    /// </summary>
    public int stageRankID;
    public int point;
    public int rank;
    public int friendPoint;
    public int friendRank;
    public int worldPoint;
    public List<int> bestPoints;
}
