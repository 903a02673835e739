using System.Collections.Generic;

/// <summary>
/// A reward of the ranking: earned by reaching totalPoint (a score reward) or by a rank from rankFrom to rankTo
/// (a rank reward); a rank ending in luckyDigit also gets its first reward (-1: no lucky digit).
/// </summary>
public class RankRewardData
{
	public int totalPoint;
	public int rankFrom;
	public int rankTo;
	public int luckyDigit = -1;
	public List<RewardServerData> reward = new List<RewardServerData>();

	public static List<RankRewardData> Parse(List<object> list)
	{
		List<RankRewardData> result = new List<RankRewardData>();
		if (list != null)
		{
			foreach (object o in list)
			{
				Dictionary<string, object> obj = (Dictionary<string, object>)o;
				RankRewardData data = new RankRewardData();
				data.totalPoint = Common.getIntByKey(obj, "totalPoint");
				data.rankFrom = Common.getIntByKey(obj, "rankFrom");
				data.rankTo = Common.getIntByKey(obj, "rankTo");
				data.luckyDigit = Common.getIntByKey(obj, "luckyDigit", -1);
				List<object> reward = Common.getListObjectByKey(obj, "reward");
				if (reward != null)
				{
					data.reward = RewardServerData.Parse(reward);
				}
				result.Add(data);
			}
		}
		return result;
	}
}
