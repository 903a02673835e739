using System;
using System.Collections.Generic;

[Serializable]
public class AchievementPopupData
{
    public int achievementID;
    public UserDefine.AchievementType type;
    public bool completed;
    public bool collected;
    public List<int> rewardIDs;
    public string name;
    public string description;
    public UserDefine.AchievementGroup group;
    /// <summary>How far the player is, and how far the achievement asks.</summary>
    public int currentValue;
    public int value;

    /// <summary>The rewards of rewardIDs.</summary>
    public List<RewardServerData> reward
    {
        get
        {
            List<RewardServerData> list = new List<RewardServerData>();
            if (rewardIDs != null)
            {
                foreach (int rewardID in rewardIDs)
                {
                    RewardServerData data = ServerConnection.GetInstance().GetReward(rewardID);
                    if (data != null)
                        list.Add(data);
                }
            }
            return list;
        }
    }
}
