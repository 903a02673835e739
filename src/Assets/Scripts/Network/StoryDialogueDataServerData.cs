using System.Collections.Generic;

/// <summary>
/// A story file: its scripts, one a chapter of the story.
/// </summary>
public class StoryDialogueDataServerData
{
	public List<Dictionary<string, object>> scripts = new List<Dictionary<string, object>>();

	public static StoryDialogueDataServerData Parse(Dictionary<string, object> obj)
	{
		StoryDialogueDataServerData data = new StoryDialogueDataServerData();
		if (obj != null && obj.ContainsKey("scripts") && obj["scripts"] is List<object>)
		{
			foreach (object script in (List<object>)obj["scripts"])
			{
				if (script is Dictionary<string, object>)
				{
					data.scripts.Add((Dictionary<string, object>)script);
				}
			}
		}
		return data;
	}
}
