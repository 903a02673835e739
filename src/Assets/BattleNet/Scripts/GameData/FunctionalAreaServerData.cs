using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>A magic circle of the stage (stageArea) or one a skill lays down.</summary>
public class FunctionalAreaServerData
{
	public int id;
	public Vector3 position;
	public Stage.FunctionalAreaType type;
	public float radius;
	public ObscuredInt affectTurns;
	public float value;
	public float rangeAdjustment;
	public int groupID;
	public float percentage;
	public string param;

	public FunctionalAreaServerData()
	{
	}

	public FunctionalAreaServerData(int id, Vector3 position, Stage.FunctionalAreaType type, float radius, ObscuredInt affectTurns, float value)
		: this(id, position, type, radius, affectTurns, value, 0, 0, 100f, null)
	{
	}

	public FunctionalAreaServerData(int id, Vector3 position, Stage.FunctionalAreaType type, float radius, ObscuredInt affectTurns, float value, float rangeAdjustment, int groupID, float percentage, string param = "")
	{
		this.id = id;
		this.position = position;
		this.type = type;
		this.radius = radius;
		this.affectTurns = affectTurns;
		this.value = value;
		this.rangeAdjustment = rangeAdjustment;
		this.groupID = groupID;
		this.percentage = percentage;
		this.param = param;
	}

	public FunctionalAreaServerDataData WriteData()
	{
		FunctionalAreaServerDataData data = new FunctionalAreaServerDataData();
		data.mId = id;
		data.mPosition = new VectorData(position);
		data.mType = (int)type;
		data.mRadius = radius;
		data.mAffectTurns = affectTurns;
		data.mValue = value;
		data.mRangeAdjustment = rangeAdjustment;
		data.mGroupID = groupID;
		data.mPercentage = percentage;
		data.mParam = param;
		return data;
	}

	public void LoadData(FunctionalAreaServerDataData data)
	{
		id = data.mId;
		position = data.mPosition.ToVector3();
		type = (Stage.FunctionalAreaType)data.mType;
		radius = data.mRadius;
		affectTurns = data.mAffectTurns;
		value = data.mValue;
		rangeAdjustment = data.mRangeAdjustment;
		groupID = data.mGroupID;
		percentage = data.mPercentage;
		param = data.mParam;
	}
}
