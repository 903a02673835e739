using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CardSyncList : SyncActionData
{
    public List<BagHeroes> data;
    public List<BagHeroes> insertData;
    public List<BagHeroes> updateData;
    public List<BagHeroes> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        CardSyncList newData = JsonUtility.FromJson<CardSyncList>(oldDataString);
        return newData;
    }
}
