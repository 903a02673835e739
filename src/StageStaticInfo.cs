using System;
using System.Collections.Generic;

/// <summary>
/// A stage as the server syncs it, with its rules, rewards and the player's progress.
/// </summary>
[Serializable]
public class StageStaticInfo
{
    public int stageID;
    public int chapterID;
    public Stage.StageType type;
    public string name;
    /// <summary>The player's best rating of the stage, 0 (not cleared) to 3 stars.</summary>
    public int rating;
    public string startDate;
    public string endDate;
    /// <summary>The stamina (AP) a play of the stage costs.</summary>
    public int requiredAp;
    public List<StageObjectiveSyncData> objectives;
    /// <summary>The coins and experience a clear of the stage gives.</summary>
    public int money;
    public int exp;
    /// <summary>Whether an event stage is open, on which weekdays (a list of day numbers) and its story (none: empty).</summary>
    public Stage.StageStatus status;
    public string weekday = string.Empty;
    public string story = string.Empty;
    /// <summary>The stage's features (magic circles, towers...), shown as icons before a battle.</summary>
    public List<UIDefine.StageFeatureType> features;
    /// <summary>What the stage asks of a team (none: any team).</summary>
    public List<StageRestrictSyncData> restrictions;
    /// <summary>A stage that may be played so many times a day (0: any number), the plays of today, and the ticket a play beyond costs.</summary>
    public int timesLimit;
    public int playTimes;
    public RewardSyncData ticket;

    public StageStaticInfo()
    {
    }

    /// <summary>
    /// Lists are copied by reference, so the clone shares objectives, features and restrictions
    /// with cloneData. The cached dates are not copied and are parsed again on first read.
    /// </summary>
    public StageStaticInfo(StageStaticInfo cloneData)
    {
        this.stageID = cloneData.stageID;
        this.chapterID = cloneData.chapterID;
        this.type = cloneData.type;
        this.name = cloneData.name;
        this.startDate = cloneData.startDate;
        this.endDate = cloneData.endDate;
        this.requiredAp = cloneData.requiredAp;
        this.objectives = cloneData.objectives;
        this.rating = cloneData.rating;
        this.money = cloneData.money;
        this.exp = cloneData.exp;
        this.status = cloneData.status;
        this.weekday = cloneData.weekday;
        this.story = cloneData.story;
        this.features = cloneData.features;
        this.restrictions = cloneData.restrictions;
        this.timesLimit = cloneData.timesLimit;
        this.playTimes = cloneData.playTimes;
        this.ticket = cloneData.ticket;
    }

    // as the older pages read a stage
    public int id { get { return stageID; } }
    public int rewardCoins { get { return money; } }
    public int rewardExp { get { return exp; } }

    /// <summary>The objectives that decide the win.</summary>
    public List<StageObjectiveServerData> mainObjective { get { return ObjectivesOf(true); } }

    /// <summary>The objectives that give the stars.</summary>
    public List<StageObjectiveServerData> bonusObjective { get { return ObjectivesOf(false); } }

    /// <summary>
    /// Returns a new list on every read, so changes to it are not kept. A null objectives gives an
    /// empty list. The description is translated here, but the name is not.
    /// </summary>
    List<StageObjectiveServerData> ObjectivesOf(bool isMain)
    {
        List<StageObjectiveServerData> result = new List<StageObjectiveServerData>();
        foreach (StageObjectiveSyncData o in objectives ?? new List<StageObjectiveSyncData>())
        {
            if (o.isMain == isMain)
            {
                result.Add(new StageObjectiveServerData { stageObjectiveID = o.stageObjectiveID, name = o.name, description = o.translatedDescription, isMain = o.isMain });
            }
        }
        return result;
    }

    public string translatedName
    {
        get { return StringDefine.Translate(name); }
    }

    /// <summary>
    /// DateTime.MinValue means not parsed yet. If endDate itself parses to MinValue, it is parsed
    /// again on every read. The result is kept, so a later change to endDate is not seen.
    /// </summary>
    DateTime __endDateTime = DateTime.MinValue;
    public DateTime endDateTime
    {
        get
        {
            if (__endDateTime == DateTime.MinValue)
                __endDateTime = endDate.ToDateTime();
            return __endDateTime;
        }
    }

    /// <summary>
    /// Cached like endDateTime, with the same MinValue rule.
    /// </summary>
    DateTime __startDateTime = DateTime.MinValue;
    public DateTime startDateTime
    {
        get
        {
            if (__startDateTime == DateTime.MinValue)
                __startDateTime = startDate.ToDateTime();
            return __startDateTime;
        }
    }
}
