using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>An objective of the stage (stageObjective); main objectives decide the win, the others the stars.</summary>
public class StageObjectiveServerData
{
	public int stageObjectiveID;
	public string name = string.Empty;
	public string description = string.Empty;
	public ObjectiveLookUp.ObjectiveType type;
	public bool isMain;
	public ObscuredFloat value1;
	public ObscuredFloat value2;
	public BattleDefine.BattleResultType status;

	public StageObjectiveServerData()
	{
	}

	public StageObjectiveServerData(int stageObjectiveID, string name, string description, ObjectiveLookUp.ObjectiveType type, bool isMain, int value1, int value2, BattleDefine.BattleResultType status)
	{
		this.stageObjectiveID = stageObjectiveID;
		this.name = name;
		this.description = description;
		this.type = type;
		this.isMain = isMain;
		this.value1 = value1;
		this.value2 = value2;
		this.status = status;
	}

	public static StageObjectiveServerData Parse(Dictionary<string, object> d)
	{
		return new StageObjectiveServerData(Common.getIntByKey(d, "stageObjectiveID"),
			d.ContainsKey("name") ? Parser.JsonParse<string>(d["name"]) : string.Empty,
			d.ContainsKey("description") ? Parser.JsonParse<string>(d["description"]) : string.Empty,
			(ObjectiveLookUp.ObjectiveType)Common.getIntByKey(d, "type"), Common.getIntByKey(d, "isMain") == 1,
			Common.getIntByKey(d, "value"), Common.getIntByKey(d, "value2"), BattleDefine.BattleResultType.LOSE);
	}

	public StageObjectiveServerDataData WriteData()
	{
		StageObjectiveServerDataData data = new StageObjectiveServerDataData();
		data.mStageObjectiveID = stageObjectiveID;
		data.mType = (int)type;
		data.mName = name;
		data.mDescription = description;
		data.mIsMain = isMain;
		data.mValue1 = (int)(float)value1;
		data.mValue2 = (int)(float)value2;
		data.mStatus = (int)status;
		return data;
	}

	public void LoadData(StageObjectiveServerDataData data)
	{
		stageObjectiveID = data.mStageObjectiveID;
		type = (ObjectiveLookUp.ObjectiveType)data.mType;
		name = data.mName;
		description = data.mDescription;
		isMain = data.mIsMain;
		value1 = data.mValue1;
		value2 = data.mValue2;
		status = (BattleDefine.BattleResultType)data.mStatus;
	}
}
