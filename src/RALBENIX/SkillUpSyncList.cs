using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkillUpSyncList : SyncActionData
{
    public List<SkillUpSyncData> data;
    public List<SkillUpSyncData> insertData;
    public List<SkillUpSyncData> updateData;
    public List<SkillUpSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        SkillUpSyncList newData = JsonUtility.FromJson<SkillUpSyncList>(oldDataString);
        return newData;
    }
}
