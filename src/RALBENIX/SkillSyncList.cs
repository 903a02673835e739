using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkillSyncList : SyncActionData
{
    public List<SkillSyncData> data;
    public List<SkillSyncData> insertData;
    public List<SkillSyncData> updateData;
    public List<SkillSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        SkillSyncList newData = JsonUtility.FromJson<SkillSyncList>(oldDataString);
        return newData;
    }
}
