using System;
using System.Collections.Generic;

[Serializable]
public class ChapterExplorerItemStaticInfo
{
    public int explorerItemID;
    public int chapterID;
    /// <summary>The stars needed in the chapter to find this item.</summary>
    public int rating;
    public Stage.RewardType type;
    public int value;
    public string param;

    /// <summary>The level of the hero or equipment found (the param's "level", 1 without it).</summary>
    public int level
    {
        // Parsed again on every read rather than cached, so keep it out of tight loops.
        get { return Common.getIntByKey(string.IsNullOrEmpty(param) ? null : MiniJSON.Json.Deserialize(param) as Dictionary<string, object>, "level", 1); }
    }
}
