/*
 * Today's best scores for events that are not cooperation events. It creates one slot for each
 * entry up to rankRecordLimit (fallback 3), so a limit of 3 gives slots for days 1 to 3. Each slot
 * gets the best value stored at its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingHome_Component_TodayScore : UIRankingHome_ComponentBase
{
	public Text title_Label;
	public GameObject bestScore_Prefab;
	public RectTransform bestScoreCointainer_RT;

	protected override bool ShouldSetup ()
	{
		return rankingData.isEventAvailable && rankingData.type != Stage.RankStageType.COOPERATION;
	}

	protected override void SetupLayout ()
	{
		var recordLimit = Game.GetConfigValue ("rankRecordLimit", 3);
		title_Label.text = Translate.T ("RANKING_USERBEST_TITLE", recordLimit);

		for (int i = 0; i < recordLimit; i++) {
			var bestScore = bestScore_Prefab.InstantiateAt<UIRankingHome_BestScore> (bestScoreCointainer_RT);
			bestScore.Setup (i, rankingData.GetBestRank (i));
		}
	}
}
