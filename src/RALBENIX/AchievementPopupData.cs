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
}
