using System;
using System.Collections.Generic;

/// <summary>A prefab (asset bundle name) a story file uses.</summary>
[Serializable]
public class PrefabsServerData
{
	public string prefabscontent;

	public static PrefabsServerData Parse(Dictionary<string, object> obj)
	{
		PrefabsServerData data = new PrefabsServerData();
		if (obj != null && obj.ContainsKey("prefabscontent"))
		{
			data.prefabscontent = Parser.JsonParse<string>(obj["prefabscontent"]);
		}
		return data;
	}
}
