using System.Collections.Generic;

/// <summary>A hero's "param" JSON: its attack ranges and the smart-target range.</summary>
public class BattleHeroParamServerData
{
	public float aoeRange1;
	public float aoeRange2;
	public float SmartRange;
	public int SmartRangeCount;

	public static BattleHeroParamServerData Parse(object param)
	{
		BattleHeroParamServerData data = new BattleHeroParamServerData();
		Dictionary<string, object> p = param as Dictionary<string, object>;
		if (p == null && param is string && !string.IsNullOrEmpty((string)param))
		{
			p = MiniJSON.Json.Deserialize((string)param) as Dictionary<string, object>;
		}
		if (p != null)
		{
			data.aoeRange1 = Common.getFloatByKey(p, "aoeRange1");
			data.aoeRange2 = Common.getFloatByKey(p, "aoeRange2");
			data.SmartRange = Common.getFloatByKey(p, "SmartRange");
			data.SmartRangeCount = Common.getIntByKey(p, "SmartRangeCount");
		}
		return data;
	}

	public BattleHeroParamServerDataData WriteData()
	{
		BattleHeroParamServerDataData data = new BattleHeroParamServerDataData();
		data.mAoeRange1 = aoeRange1;
		data.mAoeRange2 = aoeRange2;
		return data;
	}

	public void LoadData(BattleHeroParamServerDataData data)
	{
		if (data != null)
		{
			aoeRange1 = data.mAoeRange1;
			aoeRange2 = data.mAoeRange2;
		}
	}
}
