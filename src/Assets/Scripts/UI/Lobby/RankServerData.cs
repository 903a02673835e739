using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A row of the ranking's leaderboard: a player, their points and rank, and their main hero.
/// </summary>
public class RankServerData
{
	public int userID;
	public string name;
	public int point;
	public int rank;
	public BagHeroes card;

	public static RankServerData Parse(Dictionary<string, object> obj)
	{
		RankServerData data = new RankServerData();
		data.userID = Common.getIntByKey(obj, "userID");
		data.name = obj.ContainsKey("name") && obj["name"] != null ? obj["name"].ToString() : string.Empty;
		data.point = Common.getIntByKey(obj, "point");
		data.rank = Common.getIntByKey(obj, "rank");
		data.card = obj.ContainsKey("card") && obj["card"] != null ? JsonUtility.FromJson<BagHeroes>(MiniJSON.Json.Serialize(obj["card"])) : new BagHeroes();
		return data;
	}

	public static List<RankServerData> Parse(List<object> list)
	{
		List<RankServerData> result = new List<RankServerData>();
		if (list != null)
		{
			foreach (object o in list)
			{
				result.Add(Parse((Dictionary<string, object>)o));
			}
		}
		return result;
	}
}
