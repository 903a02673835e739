using System;
using System.Collections.Generic;

public class UIChapterData
{
    public UIChapterData(ChapterStaticInfo chapterServerData)
    {
        this.chapterServerData = chapterServerData;
        UpdateStages();
    }

    public static UIChapterData Get(int chapterId)
    {
        return Game.runtimeData.db.chapterTable.FindByKey(chapterId);
    }

    /// <summary>Which home entry the chapter is found under.</summary>
    public enum EntryGroup
    {
        ADVENTURE,
        BATTLE,
    }

    public ChapterStaticInfo chapterServerData { get; private set; }

    public int chapterId { get { return chapterServerData.chapterID; } }
    public int worldId { get { return chapterServerData.worldID; } }
    public int hardModeId { get { return chapterServerData.hardModeID; } }

    public World.WorldType worldType
    {
        get
        {
            UIWorldData world = UIWorldData.Get(worldId);
            return world != null ? world.worldType : World.WorldType.NO;
        }
    }
    public UIWorldData worldData { get { return UIWorldData.Get(worldId); } }
    public string chapterName { get { return StringDefine.Translate(chapterServerData.name); } }
    public int chapterIndex { get { return chapterServerData.chapterNo; } }
    public string bannerSpriteName { get { return chapterServerData.banner; } }

    /// <summary>The stars of the chapter: three a stage.</summary>
    public int totalRating { get { return stages.Count * 3; } }

    /// <summary>The stars the player has won in the chapter.</summary>
    public int currentRating
    {
        get
        {
            int rating = 0;
            foreach (UIStageData stage in stages)
            {
                rating += stage.stageServerData.rating;
            }
            return rating;
        }
    }

    /// <summary>Every stage of the chapter cleared.</summary>
    public bool isClear { get { return stages.Count > 0 && stages.TrueForAll(x => x.stageServerData.rating > 0); } }

    public UnityEngine.Texture2D GetBannerTexture()
    {
        return DLC.Loader.GetTexture2D(bannerSpriteName);
    }

    /// <summary>Battles (ranking, hunting, time-limited worlds) are entered from the battle entry, the others from the adventure.</summary>
    public EntryGroup GetEntryGroup()
    {
        UIWorldData world = worldData;
        if (world != null && (world.worldType == World.WorldType.RANK || world.worldType == World.WorldType.HUNTING || world.worldType == World.WorldType.PERIOD || world.worldType == World.WorldType.PVP))
        {
            return EntryGroup.BATTLE;
        }
        return EntryGroup.ADVENTURE;
    }

    List<UIStageData> stages = new List<UIStageData>();

    /// <summary>Takes the chapter's stages from the runtime DB again.</summary>
    public void UpdateStages()
    {
        stages = Game.runtimeData.db.stageTable.FindAll(x => x.chapterId == chapterId);
    }

    public List<UIStageData> GetAllStage()
    {
        return stages;
    }

    /// <summary>The stages open now.</summary>
    public List<UIStageData> GetAvailableStage()
    {
        return stages.FindAll(x => x.isAvailable);
    }
}
