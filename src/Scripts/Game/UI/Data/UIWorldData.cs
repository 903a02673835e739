using System;
using System.Collections.Generic;

public class UIWorldData
{
    public UIWorldData(WorldStaticInfo worldServerData)
    {
        this.worldServerData = worldServerData;
        UpdateChapters();
    }

    public static UIWorldData Get(int worldId)
    {
        return Game.runtimeData.db.worldTable.FindByKey(worldId);
    }

    public WorldStaticInfo worldServerData { get; private set; }

    public int worldId { get { return worldServerData.worldID; } }
    public World.WorldType worldType { get { return worldServerData.type; } }
    public string title { get { return StringDefine.Translate(worldServerData.name); } }

    List<UIChapterData> chapters = new List<UIChapterData>();

    /// <summary>Takes the world's chapters from the runtime DB again.</summary>
    public void UpdateChapters()
    {
        chapters = Game.runtimeData.db.chapterTable.FindAll(x => x.worldId == worldId);
    }

    public List<UIChapterData> GetAllChapters()
    {
        return chapters;
    }

    /// <summary>The chapters the player can play: those with a stage opened to them.</summary>
    public List<UIChapterData> GetAvailableChapters()
    {
        return chapters.FindAll(x => x.GetAllStage().Count > 0);
    }

    public bool haveAvailableChapters { get { return GetAvailableChapters().Count > 0; } }

    /// <summary>A playable chapter of which no stage is won yet.</summary>
    public bool haveNewChapter { get { return GetAvailableChapters().Exists(x => x.currentRating == 0); } }
}
