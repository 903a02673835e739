using System.Collections.Generic;

/// <summary>
/// What a story loads before it plays: its characters and prefabs.
/// </summary>
public class PreloadServerData
{
	public List<CharactersServerData> characters = new List<CharactersServerData>();
	public List<PrefabsServerData> prefabs = new List<PrefabsServerData>();

	public static PreloadServerData Parse(Dictionary<string, object> obj)
	{
		PreloadServerData data = new PreloadServerData();
		if (obj == null)
		{
			return data;
		}
		if (obj.ContainsKey("characters") && obj["characters"] is List<object>)
		{
			foreach (object character in (List<object>)obj["characters"])
			{
				data.characters.Add(CharactersServerData.Parse(character as Dictionary<string, object>));
			}
		}
		if (obj.ContainsKey("prefabs") && obj["prefabs"] is List<object>)
		{
			foreach (object prefab in (List<object>)obj["prefabs"])
			{
				data.prefabs.Add(PrefabsServerData.Parse(prefab as Dictionary<string, object>));
			}
		}
		return data;
	}
}
