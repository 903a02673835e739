using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A story file: what it preloads (prefabs, character pictures) and its scripts, one a part of the story played
/// row by row.
/// </summary>
[Serializable]
public class StoryDialogueDataServerData
{
	[NonSerialized]
	public PreloadServerData preload = new PreloadServerData();
	public List<StoryScriptServerData> scripts = new List<StoryScriptServerData>();

	public static StoryDialogueDataServerData Parse(Dictionary<string, object> obj)
	{
		StoryDialogueDataServerData data = obj == null ? null : JsonUtility.FromJson<StoryDialogueDataServerData>(MiniJSON.Json.Serialize(obj));
		data = data ?? new StoryDialogueDataServerData();
		data.preload = PreloadServerData.Parse(obj != null && obj.ContainsKey("preload") ? obj["preload"] as Dictionary<string, object> : null);
		return data;
	}
}
