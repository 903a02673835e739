using System;
using System.Collections.Generic;

/// <summary>The rewards of a stage's rating (1 to 3 stars).</summary>
[Serializable]
public class StageRewardData
{
	public int rating;
	public List<int> rewardIDs;
}
