using System;
using System.Collections.Generic;

/// <summary>How a hero starts the stage: hp and sp fractions, hyper value, already moved, already on the field.</summary>
[Serializable]
public class BattleHeroTeamParamServerData
{
	public float startHP = 1;
	public float startSP;
	public float startHyper;
	public bool isActioned;
	public bool isSpawned;

	public static BattleHeroTeamParamServerData Parse(object param)
	{
		BattleHeroTeamParamServerData data = new BattleHeroTeamParamServerData();
		Dictionary<string, object> p = param as Dictionary<string, object>;
		if (p == null && param is string && !string.IsNullOrEmpty((string)param))
		{
			p = MiniJSON.Json.Deserialize((string)param) as Dictionary<string, object>;
		}
		if (p != null)
		{
			data.startHP = Common.getFloatByKey(p, "startHP", 1);
			data.startSP = Common.getFloatByKey(p, "startSP");
			data.startHyper = Common.getFloatByKey(p, "startHyper");
			data.isActioned = Common.getBoolByKey(p, "isActioned");
			data.isSpawned = Common.getBoolByKey(p, "isSpawned");
		}
		return data;
	}
}
