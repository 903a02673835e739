using System;
using System.Collections.Generic;

/// <summary>A part of a story: its background, whether it can be skipped, and its rows.</summary>
[Serializable]
public class StoryScriptServerData
{
	public bool canSkip;
	public string background;
	public List<StoryServerData> story = new List<StoryServerData>();
}
