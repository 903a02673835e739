using System.Collections.Generic;

/// <summary>A reward a monster or prop drops (reward type, value, who gets it).</summary>
public class RewardServerData
{
	public int rewardID;
	public Stage.RewardType reward;
	public int value;
	public Stage.GetType getType = Stage.GetType.ALL;
	/// <summary>The reward's parameters (the level of a hero or an equipment).</summary>
	public Param param = new Param();

	public class Param
	{
		public int level = 1;
	}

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
			object param = d.ContainsKey("param") ? d["param"] : null;
			if (param is string)
			{
				param = MiniJSON.Json.Deserialize((string)param);
			}
			r.param.level = Common.getIntByKey(param as Dictionary<string, object>, "level", 1);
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
		data.mParam = new RewardParamServerDataData() { mLevel = param.level };
		return data;
	}

	public void LoadData(RewardServerDataData data)
	{
		rewardID = data.mRewardID;
		reward = (Stage.RewardType)data.mRewardType;
		value = data.mValue;
		getType = (Stage.GetType)data.mGetType;
		param.level = data.mParam.mLevel;
	}
}
