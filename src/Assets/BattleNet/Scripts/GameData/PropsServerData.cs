using System.Collections.Generic;
using UnityEngine;

/// <summary>A prop placed on the stage (stageProps): where, which kind, its drops, prefab and JSON param.</summary>
public class PropsServerData
{
	public int id;
	public float x;
	public float y;
	public Stage.PropsType type;
	public List<RewardServerData> reward;
	public string prefab = string.Empty;
	public Dictionary<string, object> param = new Dictionary<string, object>();

	public PropsServerData()
	{
	}

	public PropsServerData(int id, float x, float y, Stage.PropsType type, List<RewardServerData> reward, string prefab, Dictionary<string, object> param)
	{
		this.id = id;
		this.x = x;
		this.y = y;
		this.type = type;
		this.reward = reward;
		this.prefab = prefab;
		this.param = param ?? new Dictionary<string, object>();
	}

	public PropsServerDataData WriteData()
	{
		PropsServerDataData data = new PropsServerDataData();
		data.x = x;
		data.y = y;
		data.type = (int)type;
		data.prefab = prefab;
		data.param = param;
		if (reward != null)
		{
			data.reward = new List<RewardServerDataData>();
			foreach (RewardServerData r in reward)
			{
				data.reward.Add(r.WriteData());
			}
		}
		return data;
	}

	public void LoadData(PropsServerDataData data)
	{
		x = data.x;
		y = data.y;
		type = (Stage.PropsType)data.type;
		prefab = data.prefab;
		param = data.param ?? new Dictionary<string, object>();
		reward = null;
		if (data.reward != null)
		{
			reward = new List<RewardServerData>();
			foreach (RewardServerDataData r in data.reward)
			{
				RewardServerData rsd = new RewardServerData();
				rsd.LoadData(r);
				reward.Add(rsd);
			}
		}
	}
}
