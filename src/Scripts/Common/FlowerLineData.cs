using System;

/// <summary>A flower line (a boss binding a hero) as saved data.</summary>
[Serializable]
public class FlowerLineData
{
	public TransformData mT = new TransformData();
	public float setScale;
	public int heroIndex;
}
