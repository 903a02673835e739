using System.Collections.Generic;

/// <summary>A reward a monster or prop drops (reward type, value, who gets it).</summary>
public class RewardServerData
{
	public int rewardID;
	public Stage.RewardType reward;
	public int value;
	public Stage.GetType getType = Stage.GetType.ALL;

	public static List<RewardServerData> Parse(List<object> list)
	{
		List<RewardServerData> result = new List<RewardServerData>();
		foreach (object o in list)
		{
			Dictionary<string, object> d = (Dictionary<string, object>)o;
			RewardServerData r = new RewardServerData();
			r.rewardID = Common.getIntByKey(d, "rewardID");
			r.reward = (Stage.RewardType)Common.getIntByKey(d, "rewardType");
			r.value = Common.getIntByKey(d, "value");
			r.getType = (Stage.GetType)Common.getIntByKey(d, "getType", (int)Stage.GetType.ALL);
			result.Add(r);
		}
		return result;
	}

	public RewardServerDataData WriteData()
	{
		RewardServerDataData data = new RewardServerDataData();
		data.mRewardID = rewardID;
		data.mRewardType = (int)reward;
		data.mValue = value;
		data.mGetType = (int)getType;
		return data;
	}

	public void LoadData(RewardServerDataData data)
	{
		rewardID = data.mRewardID;
		reward = (Stage.RewardType)data.mRewardType;
		value = data.mValue;
		getType = (Stage.GetType)data.mGetType;
	}
}
