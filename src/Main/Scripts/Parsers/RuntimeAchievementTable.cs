/*
 * Keeps the client's achievements as UIAchievementData entries keyed by achievementID, built from
 * server AchievementPopupData through the base RuntimeDBTable. Replace, update and delete convert
 * the server list, drop null items and hand the result or the ID list to the base methods. The
 * completed and incomplete getters filter by completion state. The incomplete list is thinned to
 * one entry per type, except for five listed types. Each entry a getter returns has its reward
 * prepared.
 */
using System.Collections.Generic;
using static UserDefine;
using System.Linq;

public class RuntimeAchievementTable : RuntimeDBTable<UIAchievementData>
{
    public RuntimeAchievementTable()
    {
    }

    public override int GetID(UIAchievementData data)
    {
        return data.achievementID;
    }

    /// <summary>
    /// Calls CleanAll first and then DataUpdate; with a null list the update step returns early,
    /// after CleanAll has already run.
    /// </summary>
    public void DataReplace(List<AchievementPopupData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<AchievementPopupData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIAchievementData> achievements = new List<UIAchievementData>();
        foreach (AchievementPopupData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            achievements.Add(new UIAchievementData(data));
        }

        base.DataUpdate(achievements);
    }

    /// <summary>
    /// Only achievementID is read from each item; a null list is ignored and null items are
    /// skipped.
    /// </summary>
    public void DataDelete(List<AchievementPopupData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (AchievementPopupData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.achievementID);
        }

        base.DataDelete(dataIDs);
    }

    public override object GetRawObject(UIAchievementData data)
    {
        return data.achievementServerData;
    }

    public List<UIAchievementData> GetCompletedAchievements()
    {
        return GetFilteredList(true);
    }

    public List<UIAchievementData> GetIncompleteAchievements()
    {
        return GetFilteredList(false);
    }

    /// <summary>
    /// Walks the entries whose isCompleted equals the argument, in FindAll order, and includes an
    /// entry only if its type is not yet in achievementTypes.
    /// </summary>
    private List<UIAchievementData> GetFilteredList(bool isCompleted)
    {
        List<UIAchievementData> achievements = new List<UIAchievementData>();
        List<UserDefine.AchievementType> achievementTypes = new List<AchievementType>();
        foreach (UIAchievementData data in FindAll(x=>x.isCompleted == isCompleted))
        {
            if (!achievementTypes.Contains(data.type))
            {
                // Types are recorded only while building the incomplete list and only for types
                // outside these five, so the completed list keeps every entry; example: incomplete
                // MONSTERKILL, MONSTERKILL, X, X with X any other type gives MONSTERKILL,
                // MONSTERKILL, X.
                if (data.type != UserDefine.AchievementType.MONSTERKILL
                    && data.type != UserDefine.AchievementType.HEROCOLLECTION
                    && data.type != UserDefine.AchievementType.HEROGET
                    && data.type != UserDefine.AchievementType.KILLMONSTERLIST
                    && data.type != UserDefine.AchievementType.LINKAGE
                    && !isCompleted)
                {
                    achievementTypes.Add(data.type);
                }

                // Reward setup runs only for entries placed in the result, and at most once per
                // entry thanks to isSetupReward.
                if (!data.isSetupReward)
                {
                    data.SetupReward();
                }
                achievements.Add(data);
            }
            
        }

        return achievements;
    }
}
