using System.Collections.Generic;

/// <summary>A reward of a mini-game stage (stageGameReward): the reward, the points that win it, the bonus.</summary>
public class StageGameRewardData : RewardSyncData
{
	public int point;
	public int totalPoint;
	public bool isBonus;

	public StageGameRewardData()
	{
	}

	public StageGameRewardData(RewardSyncData reward) : base(reward)
	{
	}

	public static StageGameRewardData Parse(Dictionary<string, object> d)
	{
		StageGameRewardData data = new StageGameRewardData();
		data.rewardID = Common.getIntByKey(d, "rewardID");
		data.point = Common.getIntByKey(d, "point");
		data.totalPoint = Common.getIntByKey(d, "totalPoint");
		data.isBonus = Common.getIntByKey(d, "isBonus") == 1;
		return data;
	}
}
