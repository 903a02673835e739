using System;
using System.Collections.Generic;

public class UIAchievementData
{
    public UIAchievementData(AchievementPopupData achievementServerData)
    {
        this.achievementServerData = achievementServerData;
    }

    public AchievementPopupData achievementServerData { get; private set; }

    public int achievementID { get { return achievementServerData.achievementID; } }
    public UserDefine.AchievementType type { get { return achievementServerData.type; } }
    public bool isCompleted { get { return achievementServerData.completed; } }

    public List<UserAsset> rewards { get; private set; }
    public bool isSetupReward { get; private set; }

    /// <summary>Looks up the rewards of the achievement in the reward table.</summary>
    public void SetupReward()
    {
        rewards = new List<UserAsset>();
        if (achievementServerData.rewardIDs != null)
        {
            foreach (int rewardID in achievementServerData.rewardIDs)
            {
                UIRewardData reward = Game.runtimeData.db.rewardTable.FindByKey(rewardID);
                if (reward != null)
                {
                    rewards.Add(reward);
                }
            }
        }
        isSetupReward = true;
    }
}
