/*
 * Personal ranking section for events that are not cooperation events. It shows the total personal
 * points and the player's rank and score, with "--" for values of 0 or less. Two description lines
 * are filled with the rankRecordLimit config value, using 3 as the fallback passed to the lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingHome_Component_PersonalRank : UIRankingHome_ComponentBase
{
	public Text totalScore_Label;
	public Text myRank_Label;
	public Text myRankScore_Label;

	public Text eventDescription1_Label;
	public Text eventDescription2_Label;

	public GameObject rewardAlert_GO;

	protected override bool ShouldSetup ()
	{
		return rankingData.isEventAvailable && rankingData.type != Stage.RankStageType.COOPERATION;
	}

	protected override void SetupLayout ()
	{
		rewardAlert_GO.SetActive (rankingData.IsAnyRewardCanClaim (Stage.RankRewardType.PERSONAL));

		totalScore_Label.text = rankingData.GetPointByType (Stage.RankRewardType.PERSONAL).ToNumberString ();

		myRank_Label.text = rankingData.myRank > 0 ? rankingData.myRank.ToString () : "--";
		myRankScore_Label.text = rankingData.myScore > 0 ? rankingData.myScore.ToNumberString () : "--";

		var recordLimit = Game.GetConfigValue ("rankRecordLimit", 3);

		eventDescription1_Label.text = Translate.T ("RANKING_DESCRIPTION_1", recordLimit);
		eventDescription2_Label.text = Translate.T ("RANKING_DESCRIPTION_2", recordLimit);
	}

	public void OnClicked_WorldRank ()
	{
		if (rankingData.isEventAvailable) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			// Opens the general leaderboard with only the ranking data; unlike the coop
			// leaderboard, it needs no mode parameter.
			Game.mainUIController.PageShow (MainUIController.MainUIPage.RANKING_LEADERBOARD, true, rankingData);
		}
	}

	public void OnClicked_Rewards ()
	{
		if (rankingData.isEventAvailable) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			Game.mainUIController.PageShow (MainUIController.MainUIPage.RANKING_REWARD, true, rankingData, Stage.RankRewardType.PERSONAL);
		}
	}
}
