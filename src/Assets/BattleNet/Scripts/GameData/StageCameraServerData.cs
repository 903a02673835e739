using System.Collections.Generic;
using UnityEngine;

/// <summary>A camera point of the stage (stageCamera), which a monster's entry can focus.</summary>
public class StageCameraServerData
{
	public int stageCameraID;
	public Vector3 position;
	public float size;

	public static StageCameraServerData Parse(Dictionary<string, object> d)
	{
		StageCameraServerData data = new StageCameraServerData();
		data.stageCameraID = Common.getIntByKey(d, "stageCameraID");
		data.position = new Vector3(Common.getFloatByKey(d, "x"), Common.getFloatByKey(d, "y"), 0);
		data.size = Common.getFloatByKey(d, "size");
		return data;
	}
}
