using System;
using System.Collections.Generic;

/// <summary>A reward given on its own at a stage's end (a rating's, a day's), with its rewards.</summary>
[Serializable]
public class AutoRewardData
{
	public string name;
	public List<int> rewardIDs;

	public string translatedName { get { return StringDefine.Translate(name); } }
}
