using System;
using System.Collections.Generic;

/// <summary>
/// The ranking event as the server's "rank" sync answers it: its stage and end, the player's own row (null when
/// not ranked yet), the leaderboard, the friends' rows and the score and rank rewards.
/// </summary>
public class RankingData
{
	public int stageID;
	public string description = string.Empty;
	public DateTime endDate = DateTime.MinValue;
	public RankServerData userRank;
	public List<RankServerData> rank = new List<RankServerData>();
	public List<RankServerData> friendRank = new List<RankServerData>();
	public List<RankRewardData> pointReward = new List<RankRewardData>();
	public List<RankRewardData> rankReward = new List<RankRewardData>();

	public static RankingData Parse(Dictionary<string, object> obj)
	{
		RankingData data = new RankingData();
		data.stageID = Common.getIntByKey(obj, "stageID");
		if (obj.ContainsKey("description") && obj["description"] != null)
		{
			data.description = StringDefine.Translate(obj["description"].ToString());
		}
		if (obj.ContainsKey("endDate") && obj["endDate"] != null)
		{
			data.endDate = obj["endDate"].ToString().ToDateTime();
		}
		if (obj.ContainsKey("userRank") && obj["userRank"] is Dictionary<string, object>)
		{
			data.userRank = RankServerData.Parse((Dictionary<string, object>)obj["userRank"]);
		}
		data.rank = RankServerData.Parse(Common.getListObjectByKey(obj, "rank"));
		data.friendRank = RankServerData.Parse(Common.getListObjectByKey(obj, "friendRank"));
		data.pointReward = RankRewardData.Parse(Common.getListObjectByKey(obj, "pointReward"));
		data.rankReward = RankRewardData.Parse(Common.getListObjectByKey(obj, "rankReward"));
		return data;
	}
}
