using System;
using System.Collections.Generic;

/// <summary>
/// The explorer of a chapter: the player's explorer sent there, until its end date.
/// </summary>
[Serializable]
public class ChapterExplorerStaticInfo
{
    public int chapterID;
    public string endDate;

    /// <summary>
    /// MinValue marks "not parsed yet"; the first read parses endDate and keeps the result.
    /// </summary>
    DateTime __endDateTime = DateTime.MinValue;
    public DateTime endDateTime
    {
        get
        {
            // An endDate that parses to MinValue itself is parsed again on every read.
            if (__endDateTime == DateTime.MinValue)
                __endDateTime = endDate.ToDateTime();
            return __endDateTime;
        }
    }
}
