/*
 * Cooperation ranking section, active only while the event is available and the stage type is
 * COOPERATION. It shows the world, personal and friend scores and the personal and friend ranks,
 * each as "--" when the value is 0 or less. It lights one reward alert for each reward type that
 * has something to claim. Its buttons open the coop leaderboard in world or friend mode, or the
 * reward page for one reward type. Every button does nothing once the event is no longer
 * available.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIRankingHome_Component_CooperationRank : UIRankingHome_ComponentBase
{
	public Text worldScore_Label;
	public Text myRank_Label;
	public Text myRankScore_Label;
	public Text friendRank_Label;
	public Text friendScore_Label;

	public GameObject worldRankRewardAlert_GO;
	public GameObject myRankRewardAlert_GO;
	public GameObject friendRankRewardAlert_GO;

	protected override bool ShouldSetup ()
	{
		return rankingData.isEventAvailable && rankingData.type == Stage.RankStageType.COOPERATION;
	}

	protected override void SetupLayout ()
	{
		worldRankRewardAlert_GO.SetActive (rankingData.IsAnyRewardCanClaim (Stage.RankRewardType.ALL));
		myRankRewardAlert_GO.SetActive (rankingData.IsAnyRewardCanClaim (Stage.RankRewardType.PERSONAL));
		friendRankRewardAlert_GO.SetActive (rankingData.IsAnyRewardCanClaim (Stage.RankRewardType.FRIEND));

		worldScore_Label.text = rankingData.worldScore > 0 ? rankingData.worldScore.ToNumberString () : "--";
		myRankScore_Label.text = rankingData.myScore > 0 ? rankingData.myScore.ToNumberString () : "--";
		friendScore_Label.text = rankingData.friendScore > 0 ? rankingData.friendScore.ToNumberString () : "--";

		myRank_Label.text = rankingData.myRank > 0 ? rankingData.myRank.ToString () : "--";
		friendRank_Label.text = rankingData.friendRank > 0 ? rankingData.friendRank.ToString () : "--";
	}

	public void OnClicked_WorldRank ()
	{
		if (rankingData.isEventAvailable) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			// Parameter order matters: the leaderboard reads the ranking data at index 0 and the
			// mode at index 1.
			Game.mainUIController.PageShow (MainUIController.MainUIPage.RANKING_COOP_LEADERBOARD, true, rankingData, CoopLeaderboardMode.WORLD_RANK);
		}
	}

	public void OnClicked_FriendRank ()
	{
		if (rankingData.isEventAvailable) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			Game.mainUIController.PageShow (MainUIController.MainUIPage.RANKING_COOP_LEADERBOARD, true, rankingData, CoopLeaderboardMode.FRIEND_RANK);
		}
	}

	public void OnClicked_WorldRankRewards ()
	{
		OnClicked_RankRewards (Stage.RankRewardType.ALL);
	}

	public void OnClicked_MyRankRewards ()
	{
		OnClicked_RankRewards (Stage.RankRewardType.PERSONAL);
	}

	public void OnClicked_FriendRankRewards ()
	{
		OnClicked_RankRewards (Stage.RankRewardType.FRIEND);
	}

	/// <summary>
	/// Shared by the three reward buttons; the world reward button maps to RankRewardType.ALL.
	/// </summary>
	void OnClicked_RankRewards (Stage.RankRewardType rewardType)
	{
		if (rankingData.isEventAvailable) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			Game.mainUIController.PageShow (MainUIController.MainUIPage.RANKING_REWARD, true, rankingData, rewardType);
		}
	}
}
