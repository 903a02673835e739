using System;
using System.Collections.Generic;

[Serializable]
public class ChapterStaticInfo
{
    public int chapterID;
    public int worldID;
    public int hardModeID;
    public string name;
    public int chapterNo;
    public string banner;

    // as the older pages read a chapter: its stages and explorer, filled by ServerConnection.GetChapterStages
    [NonSerialized]
    public List<StageStaticInfo> stage;
    /// <summary>
    /// NonSerialized: these are filled after loading and never synced, so they are null until
    /// GetChapterStages runs.
    /// </summary>
    [NonSerialized]
    public UIExplorerData explorerInfo;
    [NonSerialized]
    public List<ChapterExplorerItemStaticInfo> explorerItems;

    public int id { get { return chapterID; } }
    public int hardId { get { return hardModeID; } }

    /// <summary>The stars the player has won in the chapter's stages.</summary>
    public int rating
    {
        get
        {
            // Sum of the stages' ratings; 0 while the stages are not loaded.
            int total = 0;
            if (stage != null)
            {
                foreach (StageStaticInfo s in stage)
                {
                    total += s.rating;
                }
            }
            return total;
        }
    }

    /// <summary>Every stage of the chapter cleared.</summary>
    public bool clear { get { return stage != null && stage.Count > 0 && stage.TrueForAll(x => x.rating > 0); } }
}
