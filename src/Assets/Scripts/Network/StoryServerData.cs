using System;
using System.Collections.Generic;

/// <summary>A row of a story: its kind (SCRIPT, PREFAB, SHOW, DIE, HIDE...), who speaks, the music, and its lines.</summary>
[Serializable]
public class StoryServerData
{
	[Serializable]
	public class BGMServerData
	{
		public bool isStop;
		public string start = string.Empty;
		public string loop = string.Empty;
		public float delay;
	}

	public string type = string.Empty;
	public int charID;
	public string charName = string.Empty;
	public BGMServerData BGM;
	public List<ContentServerData> content = new List<ContentServerData>();
}
