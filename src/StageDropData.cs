using System;
using System.Collections.Generic;

/// <summary>
/// A reward a stage may drop, as the stage pages show it before a battle.
/// </summary>
[Serializable]
public class StageDropData
{
    public int stageID;
    public int rewardID;
}
