using System;
using System.Collections.Generic;

[Serializable]
public class WorldStaticInfo
{
    public int worldID;
    public World.WorldType type;
    public string name;

    /// <summary>The world's chapters, in the server's order.</summary>
    public List<ChapterStaticInfo> chapters
    {
        get { return ServerConnection.GetInstance().GetAllChapters().FindAll(x => x.worldID == worldID); }
    }
}
