using System;
using System.Collections.Generic;

/// <summary>A character (hero card ID) a story file shows.</summary>
[Serializable]
public class CharactersServerData
{
	public int characterscontent;

	public static CharactersServerData Parse(Dictionary<string, object> obj)
	{
		CharactersServerData data = new CharactersServerData();
		if (obj != null && obj.ContainsKey("characterscontent"))
		{
			data.characterscontent = Parser.JsonParse<int>(obj["characterscontent"]);
		}
		return data;
	}
}
