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
}
