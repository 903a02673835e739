using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TutorialSyncList : SyncActionData
{
    public List<TutorialData> data;
    public List<TutorialData> insertData;
    public List<TutorialData> updateData;
    public List<TutorialData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        TutorialSyncList newData = JsonUtility.FromJson<TutorialSyncList>(oldDataString);
        return newData;
    }
}
