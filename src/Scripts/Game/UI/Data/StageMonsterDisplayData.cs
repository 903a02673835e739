using System;
using System.Collections.Generic;

/// <summary>
/// A monster of a stage as the stage's preview shows it: its stats and what it may drop.
/// </summary>
[Serializable]
public class StageMonsterDisplayData
{
    public int stageID;
    public int monsterID;
    public float hp;
    public int attack;
    public int def;
    public int recover;
    public int cardID;
    public int iconID;
    public int level;
    public List<RewardSyncData> rewards;

    public StageMonsterDisplayData(int stageID, int monsterID, float hp, int attack, int def, int recover, int cardID, int iconID, int level, List<RewardSyncData> rewards)
    {
        this.stageID = stageID;
        this.monsterID = monsterID;
        this.hp = hp;
        this.attack = attack;
        this.def = def;
        this.recover = recover;
        this.cardID = cardID;
        this.iconID = iconID;
        this.level = level;
        this.rewards = rewards;
    }
}
