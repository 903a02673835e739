using System;
using System.Collections.Generic;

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
    public List<StageObjectiveSyncData> objectives;

    public StageStaticInfo()
    {
    }

    public StageStaticInfo(StageStaticInfo cloneData)
    {
        this.stageID = cloneData.stageID;
        this.chapterID = cloneData.chapterID;
        this.type = cloneData.type;
        this.name = cloneData.name;
        this.startDate = cloneData.startDate;
        this.endDate = cloneData.endDate;
        this.objectives = cloneData.objectives;
        this.rating = cloneData.rating;
    }

    public string translatedName
    {
        get { return StringDefine.Translate(name); }
    }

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
