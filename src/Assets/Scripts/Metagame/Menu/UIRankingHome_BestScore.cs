/*
 * One best-score slot. Index 0 is labelled as day 1 with its day suffix. A score of 0 or less
 * shows "--" at quarter opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingHome_BestScore : iMono
{
	public Text position_Label;
	public Text score_Label;

	public void Setup (int index, int score)
	{
		int day = index + 1;
		position_Label.text = day + Common.Int2DaySuffix (day);

		if (score > 0) {
			score_Label.text = score.ToNumberString ();
			alpha = 1.0f;
		}
		else {
			score_Label.text = "--";
			alpha = 0.25f;
		}
	}
}
