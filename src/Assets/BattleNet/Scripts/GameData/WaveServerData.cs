using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class WaveServerData
{
	public Stage.WaveType type;
	public List<EnermyServerData> enermyList = new List<EnermyServerData>();
	public ObscuredInt turns;

	public WaveServerData()
	{
	}

	public WaveServerData(Stage.WaveType type, List<EnermyServerData> enermyList, int turns)
	{
		this.type = type;
		this.enermyList = enermyList;
		this.turns = turns;
	}

	public WaveServerDataData WriteData()
	{
		WaveServerDataData data = new WaveServerDataData();
		data.mType = (int)type;
		data.mTurns = turns;
		foreach (EnermyServerData e in enermyList)
		{
			data.mEnermyList.Add(e.WriteData());
		}
		return data;
	}

	public void LoadData(WaveServerDataData data)
	{
		type = (Stage.WaveType)data.mType;
		turns = data.mTurns;
		enermyList = new List<EnermyServerData>();
		foreach (EnermyServerDataData e in data.mEnermyList)
		{
			EnermyServerData enermy = new EnermyServerData();
			enermy.LoadData(e);
			enermyList.Add(enermy);
		}
	}
}
