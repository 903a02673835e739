using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EvolutionSyncList : SyncActionData
{
    public List<CardEvolutionSyncData> data;
    public List<CardEvolutionSyncData> insertData;
    public List<CardEvolutionSyncData> updateData;
    public List<CardEvolutionSyncData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        EvolutionSyncList newData = JsonUtility.FromJson<EvolutionSyncList>(oldDataString);
        return newData;
    }
}
