using System.Collections.Generic;

/// <summary>
/// A reward the player earned on the way (a rating of a battle, a day's reward) and the rewards it gives.
/// </summary>
public class AutoRewardPopupData
{
	public string name = string.Empty;
	public List<int> rewardIDs = new List<int>();
	public List<Dictionary<string, object>> rewards = new List<Dictionary<string, object>>();
	/// <summary>A single reward: its row (reward type and value), or when there is none its type and value.</summary>
	public RewardServerData reward;
	public Stage.RewardType type;
	public int value;

	public static AutoRewardPopupData Parse(Dictionary<string, object> d)
	{
		AutoRewardPopupData data = new AutoRewardPopupData();
		if (d.ContainsKey("name") && d["name"] != null)
		{
			data.name = d["name"].ToString();
		}
		if (d.ContainsKey("rewardIDs") && d["rewardIDs"] is List<object>)
		{
			foreach (object id in (List<object>)d["rewardIDs"])
			{
				data.rewardIDs.Add(int.Parse(id.ToString()));
			}
		}
		if (d.ContainsKey("reward") && d["reward"] is Dictionary<string, object>)
		{
			data.reward = RewardServerData.Parse(new List<object> { d["reward"] })[0];
		}
		data.type = (Stage.RewardType)Common.getIntByKey(d, "rewardType");
		data.value = Common.getIntByKey(d, "value");
		if (d.ContainsKey("rewards") && d["rewards"] is List<object>)
		{
			foreach (object reward in (List<object>)d["rewards"])
			{
				if (reward is Dictionary<string, object>)
				{
					data.rewards.Add((Dictionary<string, object>)reward);
				}
			}
		}
		return data;
	}
}
