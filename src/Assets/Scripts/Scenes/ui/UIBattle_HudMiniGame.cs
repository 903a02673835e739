using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>The HUD of a mini game: the target score and the points of each throw.</summary>
public class UIBattle_HudMiniGame : UIBattle_Hud
{
	public Text targetScoreText;
	public List<Text> scoreTextList;

	public void InitScore(int targetScore)
	{
		targetScoreText.text = targetScore.ToString();
		foreach (Text t in scoreTextList)
		{
			t.text = string.Empty;
		}
	}

	public void SetScore(int index, int point)
	{
		if (index >= 0 && index < scoreTextList.Count)
		{
			scoreTextList[index].text = point.ToString();
		}
	}

	/// <summary>Where a throw's point flies to.</summary>
	public Transform GetScoreTransform(int index)
	{
		return index >= 0 && index < scoreTextList.Count ? scoreTextList[index].transform : transform;
	}
}
