using System;

/// <summary>A transform's local position and scale as saved data.</summary>
[Serializable]
public class TransformData
{
	public VectorData localPosition = new VectorData();
	public VectorData localScale = new VectorData();
}
