using System;
using System.Collections.Generic;

public class UIStageData
{
    public UIStageData(StageStaticInfo stageServerData)
    {
        this.stageServerData = stageServerData;
    }

    public static UIStageData Get(int stageId)
    {
        return Game.runtimeData.db.stageTable.FindByKey(stageId);
    }

    public StageStaticInfo stageServerData { get; private set; }

    public int stageId { get { return stageServerData.stageID; } }
    public int chapterId { get { return stageServerData.chapterID; } }

    public string stageName { get { return stageServerData.translatedName; } }
    public int requiredAp { get { return stageServerData.requiredAp; } }

    public List<StageObjectiveSyncData> objectives
    {
        get { return stageServerData.objectives ?? new List<StageObjectiveSyncData>(); }
    }

    public bool haveObjectives { get { return objectives.Count > 0; } }

    /// <summary>The stage's restrictions, those of one group type (elements, races...) joined into one.</summary>
    public List<UIStageRestrictionData> restrictions
    {
        get
        {
            List<UIStageRestrictionData> result = new List<UIStageRestrictionData>();
            foreach (StageRestrictSyncData restriction in stageServerData.restrictions ?? new List<StageRestrictSyncData>())
            {
                UIStageRestrictionData group = result.Find(x => x.isTypeGroup && x.type == restriction.type);
                if (group != null)
                    group.values.Add(restriction.value);
                else
                    result.Add(new UIStageRestrictionData(restriction));
            }
            return result;
        }
    }

    public bool IsHeroMatchRestriction(UIHeroData heroData)
    {
        return restrictions.TrueForAll(x => x.IsHeroValid(heroData));
    }

    public bool IsTeamMatchRestruction(UITeamData teamData)
    {
        return restrictions.TrueForAll(x => x.IsMyTeamValid(teamData));
    }

    public bool isTimesLimitedStage { get { return stageServerData.timesLimit > 0; } }
    /// <summary>Today's free plays are used up: a play costs the ticket.</summary>
    public bool isTimesLimitedExcced { get { return stageServerData.playTimes >= stageServerData.timesLimit; } }
    public UserAsset ticketCurrency { get { return UserAsset.Parse(stageServerData.ticket); } }

    public List<UIStageMissionData> missions
    {
        get { return Game.runtimeData.db.stageMissionTable.FindAll(x => x.stageID == stageId); }
    }

    /// <summary>The stage's place in its chapter (0: the first stage).</summary>
    public int stageIndex
    {
        get { return Game.runtimeData.db.stageTable.FindAll(x => x.chapterId == chapterId && x.stageId < stageId).Count; }
    }

    public UIChapterData chapterData { get { return UIChapterData.Get(chapterId); } }
    public UIWorldData worldData { get { return chapterData == null ? null : UIWorldData.Get(chapterData.worldId); } }

    /// <summary>Open now: within its dates, when it has them (the server's time).</summary>
    public bool isAvailable
    {
        get
        {
            DateTime now = TimerController.getInstance().getCurrentTime();
            if (!string.IsNullOrEmpty(stageServerData.startDate) && stageServerData.startDateTime > now)
                return false;
            if (!string.IsNullOrEmpty(stageServerData.endDate) && stageServerData.endDateTime < now)
                return false;
            return true;
        }
    }
}
