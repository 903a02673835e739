/*
 * Keeps rewards as UIRewardData keyed by rewardID, built from server RewardSyncData. DataReplace
 * calls CleanAll and then DataUpdate. Update and delete ignore a null list, skip null items and
 * hand the converted entries or the rewardID list to the base table. GetRawObject returns the
 * rewardSyncData on each entry.
 */
using System.Collections.Generic;

public class RuntimeRewardTable : RuntimeDBTable<UIRewardData>
{
    public RuntimeRewardTable()
    {
    }

    public override int GetID(UIRewardData data)
    {
        return data.rewardID;
    }

    public void DataReplace(List<RewardSyncData> datas)
    {
        CleanAll();
        DataUpdate(datas);
    }

    public void DataUpdate(List<RewardSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<UIRewardData> rewards = new List<UIRewardData>();
        foreach (RewardSyncData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            rewards.Add(new UIRewardData(data));
        }

        base.DataUpdate(rewards);
    }

    /// <summary>
    /// Only rewardID is read from each item to build the ID list for the base delete.
    /// </summary>
    public void DataDelete(List<RewardSyncData> datas)
    {
        if (datas == null)
        {
            return;
        }

        List<int> dataIDs = new List<int>();
        foreach (RewardSyncData data in datas)
        {
            if (data == null)
            {
                continue;
            }

            dataIDs.Add(data.rewardID);
        }

        base.DataDelete(dataIDs);
    }

    public override object GetRawObject(UIRewardData data)
    {
        return data.rewardSyncData;
    }
}
