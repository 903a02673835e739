using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserLoginRewardSyncList : SyncActionData
{
    public List<LoginRewardData> data;
    public List<LoginRewardData> insertData;
    public List<LoginRewardData> updateData;
    public List<LoginRewardData> deleteData;

    public override string GetSyncDB()
    {
        return JsonUtility.ToJson(this);
    }

    public override SyncActionData GetSyncDBUpdate(string oldDataString)
    {
        UserLoginRewardSyncList newData = JsonUtility.FromJson<UserLoginRewardSyncList>(oldDataString);
        return newData;
    }
}
