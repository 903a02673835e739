using UnityEngine;

public class SpawnpointServerData
{
	public Vector3 position;
	public Stage.SpawnType type;

	public SpawnpointServerData()
	{
	}

	public SpawnpointServerData(Vector3 position, Stage.SpawnType type)
	{
		this.position = position;
		this.type = type;
	}

	public SpawnpointServerDataData WriteData()
	{
		SpawnpointServerDataData data = new SpawnpointServerDataData();
		data.mType = (int)type;
		data.mPosition = new VectorData(position);
		return data;
	}

	public void LoadData(SpawnpointServerDataData data)
	{
		type = (Stage.SpawnType)data.mType;
		position = data.mPosition.ToVector3();
	}
}
