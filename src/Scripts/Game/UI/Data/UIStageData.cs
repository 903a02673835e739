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
