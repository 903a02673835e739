using System.Collections.Generic;

/// <summary>The stage's "param" JSON: field hazards (bomb, wind, spikes, thunder), ghosts, the boss and tutorial marks.</summary>
public class StageParamServerData
{
	public BombServerData bomb;
	public WindServerData wind;
	public SpikedServerData spiked;
	public ThurderServerData thurder;
	public string rankingObjective = string.Empty;
	public List<GhostServerData> ghost;
	public string boss = string.Empty;
	public string bossMapId = string.Empty;
	public List<string> bossPart;
	public string bossPartMapId = string.Empty;
	public bool skipMagicCircle;
	public List<int> tutorialWave;
	public List<int> tutorialMove;

	public static StageParamServerData Parse(object param)
	{
		StageParamServerData data = new StageParamServerData();
		Dictionary<string, object> p = param as Dictionary<string, object>;
		if (p == null && param is string && !string.IsNullOrEmpty((string)param))
		{
			p = MiniJSON.Json.Deserialize((string)param) as Dictionary<string, object>;
		}
		if (p == null)
		{
			return data;
		}
		if (p.ContainsKey("bomb"))
		{
			Dictionary<string, object> d = (Dictionary<string, object>)p["bomb"];
			data.bomb = new BombServerData(Common.getFloatByKey(d, "atk"), Common.getFloatByKey(d, "range"), Common.getIntByKey(d, "round"));
		}
		if (p.ContainsKey("wind"))
		{
			Dictionary<string, object> d = (Dictionary<string, object>)p["wind"];
			data.wind = new WindServerData(Common.getFloatByKey(d, "x"), Common.getFloatByKey(d, "y"), Common.getIntByKey(d, "round"));
		}
		if (p.ContainsKey("spiked"))
		{
			Dictionary<string, object> d = (Dictionary<string, object>)p["spiked"];
			data.spiked = new SpikedServerData(Common.getFloatByKey(d, "damage"), Common.getBoolByKey(d, "isAlwaysShow"));
		}
		if (p.ContainsKey("thurder"))
		{
			Dictionary<string, object> d = (Dictionary<string, object>)p["thurder"];
			data.thurder = new ThurderServerData(Common.getFloatByKey(d, "damage"));
		}
		if (p.ContainsKey("rankingObjective"))
		{
			data.rankingObjective = Parser.JsonParse<string>(p["rankingObjective"]);
		}
		if (p.ContainsKey("ghost"))
		{
			data.ghost = new List<GhostServerData>();
			foreach (object g in (List<object>)p["ghost"])
			{
				data.ghost.Add(GhostServerData.Parse((Dictionary<string, object>)g));
			}
		}
		if (p.ContainsKey("boss"))
		{
			data.boss = Parser.JsonParse<string>(p["boss"]);
		}
		if (p.ContainsKey("bossMapId"))
		{
			data.bossMapId = Parser.JsonParse<string>(p["bossMapId"]);
		}
		if (p.ContainsKey("bossPart"))
		{
			data.bossPart = new List<string>();
			foreach (object part in (List<object>)p["bossPart"])
			{
				data.bossPart.Add(Parser.JsonParse<string>(part));
			}
		}
		if (p.ContainsKey("bossPartMapId"))
		{
			data.bossPartMapId = Parser.JsonParse<string>(p["bossPartMapId"]);
		}
		data.skipMagicCircle = Common.getBoolByKey(p, "skipMagicCircle");
		data.tutorialWave = readIntList(p, "tutorialWave");
		data.tutorialMove = readIntList(p, "tutorialMove");
		return data;
	}

	private static List<int> readIntList(Dictionary<string, object> p, string key)
	{
		if (!p.ContainsKey(key))
		{
			return null;
		}
		List<int> list = new List<int>();
		foreach (object o in (List<object>)p[key])
		{
			list.Add(Parser.JsonParse<int>(o));
		}
		return list;
	}

	public StageParamServerDataData WriteData()
	{
		StageParamServerDataData data = new StageParamServerDataData();
		if (wind != null)
		{
			data.wind = new WindServerDataData() { x = wind.x, y = wind.y, round = wind.round };
		}
		if (bomb != null)
		{
			data.bomb = new BombServerDataData() { atk = bomb.atk, range = bomb.range, round = bomb.round };
		}
		if (spiked != null)
		{
			data.spiked = new SpikedServerDataData() { damage = spiked.damage, isAlwaysShow = spiked.isAlwaysShow };
		}
		if (thurder != null)
		{
			data.thurder = new ThurderServerDataData() { damage = thurder.damage };
		}
		data.rankingObjective = rankingObjective;
		if (ghost != null)
		{
			data.ghostList = new List<GhostServerDataData>();
			foreach (GhostServerData g in ghost)
			{
				data.ghostList.Add(g.WriteData());
			}
		}
		return data;
	}

	public void LoadData(StageParamServerDataData data)
	{
		if (data == null)
		{
			return;
		}
		wind = data.wind != null ? new WindServerData(data.wind.x, data.wind.y, data.wind.round) : null;
		bomb = data.bomb != null ? new BombServerData(data.bomb.atk, data.bomb.range, data.bomb.round) : null;
		spiked = data.spiked != null ? new SpikedServerData(data.spiked.damage, data.spiked.isAlwaysShow) : null;
		thurder = data.thurder != null ? new ThurderServerData(data.thurder.damage) : null;
		rankingObjective = data.rankingObjective;
		if (data.ghostList != null)
		{
			ghost = new List<GhostServerData>();
			foreach (GhostServerDataData g in data.ghostList)
			{
				GhostServerData gsd = new GhostServerData();
				gsd.LoadData(g);
				ghost.Add(gsd);
			}
		}
	}
}
