using System.Collections.Generic;

/// <summary>A limit of the stage (stageLimit), e.g. coins collected, and in a match result what is left of it.</summary>
public class StageLimitServerData
{
	public enum LimitType
	{
		NO,
		COIN,
	}

	public float stageLimitID;
	public LimitType type;
	public float value;

	public StageLimitServerData()
	{
	}

	public StageLimitServerData(float stageLimitID, LimitType type, float value)
	{
		this.stageLimitID = stageLimitID;
		this.type = type;
		this.value = value;
	}

	public static StageLimitServerData Parse(Dictionary<string, object> d)
	{
		return new StageLimitServerData(Common.getFloatByKey(d, "stageLimitID"), (LimitType)Common.getIntByKey(d, "type"), Common.getFloatByKey(d, "value"));
	}

	public StageLimitServerDataData WriteData()
	{
		StageLimitServerDataData data = new StageLimitServerDataData();
		data.mStageLimitID = stageLimitID;
		data.mType = (int)type;
		data.mValue = value;
		return data;
	}

	public void LoadData(StageLimitServerDataData data)
	{
		stageLimitID = data.mStageLimitID;
		type = (LimitType)data.mType;
		value = data.mValue;
	}
}
