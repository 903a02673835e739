using System;
using UnityEngine;

/// <summary>A position as saved data.</summary>
[Serializable]
public class VectorData
{
	public float x;
	public float y;
	public float z;

	public VectorData()
	{
	}

	public VectorData(Vector3 v)
	{
		x = v.x;
		y = v.y;
		z = v.z;
	}

	public Vector3 ToVector3()
	{
		return new Vector3(x, y, z);
	}
}
