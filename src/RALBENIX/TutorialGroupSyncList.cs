using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TutorialGroupSyncList : SyncActionData
{
    public List<TutorialGroupData> data;
    public List<TutorialGroupData> insertData;
    public List<TutorialGroupData> updateData;
    public List<TutorialGroupData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        TutorialGroupSyncList newData = JsonUtility.FromJson<TutorialGroupSyncList>(oldDataString);
        return newData;
    }
}
