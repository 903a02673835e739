using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserSkillUpSyncList : SyncActionData
{
    public List<HeroSkillUpData> data;
    public List<HeroSkillUpData> insertData;
    public List<HeroSkillUpData> updateData;
    public List<HeroSkillUpData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        UserSkillUpSyncList newData = JsonUtility.FromJson<UserSkillUpSyncList>(oldDataString);
        return newData;
    }
}
