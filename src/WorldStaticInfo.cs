using System;
using System.Collections.Generic;

[Serializable]
public class WorldStaticInfo
{
    public int worldID;
    public World.WorldType type;
    public string name;

    /// <summary>The world's chapters, in the server's order, each with its stages and explorer as the player's data has them now.</summary>
    public List<ChapterStaticInfo> chapters
    {
        // Rebuilt on every read: filters all chapters by worldID, then one GetChapterStages call
        // per match; keep the result rather than reading it in a loop.
        get { return ServerConnection.GetInstance().GetAllChapters().FindAll(x => x.worldID == worldID).ConvertAll(x => ServerConnection.GetInstance().GetChapterStages(x.chapterID)); }
    }
}
