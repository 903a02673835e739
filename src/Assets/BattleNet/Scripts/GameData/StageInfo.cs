using System.Collections.Generic;
using UnityEngine;

public class StageInfo
{
	public int worldID;
	public World.WorldType worldType;
	public int chapterID;
	public int stageID;
	public int stageNo;
	public int userStageID;
	public string worldName = string.Empty;
	public string chapterName = string.Empty;
	public string stageName = string.Empty;
	public string stageDesc = string.Empty;
	public string prefabName = string.Empty;
	public int wave;
	public string story = string.Empty;
	public Vector2 size;
	public int money;
	public int exp;
	public StageParamServerData theParams = new StageParamServerData();
	public List<int> tutorials = new List<int>();

	public StageInfoData WriteData()
	{
		StageInfoData data = new StageInfoData();
		data.worldID = worldID;
		data.worldType = (int)worldType;
		data.chapterID = chapterID;
		data.stageID = stageID;
		data.stageNo = stageNo;
		data.userStageID = userStageID;
		data.worldName = worldName;
		data.chapterName = chapterName;
		data.stageName = stageName;
		data.stageDesc = stageDesc;
		data.prefabName = prefabName;
		data.wave = wave;
		data.story = story;
		data.size = new VectorData(size);
		data.money = money;
		data.exp = exp;
		data.theParams = theParams.WriteData();
		data.tutorials = new List<int>(tutorials);
		return data;
	}

	public void LoadData(StageInfoData data)
	{
		if (data == null)
		{
			return;
		}
		worldID = data.worldID;
		worldType = (World.WorldType)data.worldType;
		chapterID = data.chapterID;
		stageID = data.stageID;
		stageNo = data.stageNo;
		userStageID = data.userStageID;
		worldName = data.worldName;
		chapterName = data.chapterName;
		stageName = data.stageName;
		stageDesc = data.stageDesc;
		prefabName = data.prefabName;
		wave = data.wave;
		story = data.story;
		size = data.size.ToVector3();
		money = data.money;
		exp = data.exp;
		theParams = new StageParamServerData();
		theParams.LoadData(data.theParams);
		tutorials = data.tutorials != null ? new List<int>(data.tutorials) : new List<int>();
	}
}
