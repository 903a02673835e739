using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TeamSyncList : SyncActionData
{
    public List<Team> data;
    public List<Team> insertData;
    public List<Team> updateData;
    public List<Team> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        TeamSyncList newData = JsonUtility.FromJson<TeamSyncList>(oldDataString);
        return newData;
    }
}
