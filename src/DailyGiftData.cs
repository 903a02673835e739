using System;

[Serializable]
public class DailyGiftData
{
    public int dailyGiftID;
    /// <summary>The day the player last opened the daily gift ("yyyy-MM-dd"; empty: never).</summary>
    public string openDate;

    /// <summary>From when the gift can be opened again: the day after it was last opened.</summary>
    public DateTime nextDate
    {
        // Adds exactly one day to whatever ToDateTime gives for openDate.
        get { return openDate.ToDateTime().AddDays(1); }
    }
}
