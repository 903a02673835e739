using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementSyncList : SyncActionData
{
    public List<AchievementPopupData> data;
    public List<AchievementPopupData> insertData;
    public List<AchievementPopupData> updateData;
    public List<AchievementPopupData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        AchievementSyncList newData = JsonUtility.FromJson<AchievementSyncList>(oldDataString);
        return newData;
    }
}
