using System;
using System.Collections.Generic;

/// <summary>
/// The ranking event as the ranking canvases show it: the event of the runtime DB (its stage, kind, banner and
/// dates), the player's record in it, its rewards waiting to be collected, and the leaderboards of the last
/// ranking sync.
/// </summary>
public class UIRankingData
{
	StageRankData stageRankData;
	UserStageRankSyncData userStageRankData;

	public List<RankServerData> rankDatas { get; private set; }
	public List<RankServerData> friendRankDatas { get; private set; }

	public UIRankingData ()
	{
		stageRankData = Game.runtimeData.db.rankingData;
		if (stageRankData != null) {
			userStageRankData = Game.runtimeData.db.userStageRankTable.Find (x => x.stageRankID == stageRankData.stageRankID);
		}

		RankingData ranking = ServerConnection.GetInstance ().GetRanking ();
		rankDatas = ranking.rank;
		friendRankDatas = ranking.friendRank;
	}

	DateTime now { get { return TimerController.getInstance ().getCurrentTime (); } }

	public Stage.RankStageType type { get { return stageRankData != null ? stageRankData.type : Stage.RankStageType.NO; } }

	public DateTime eventEndDate { get { return stageRankData != null ? stageRankData.endDate.ToDateTime () : DateTime.MinValue; } }
	public DateTime stageEndDate { get { return stageRankData != null ? stageRankData.stageEndDate.ToDateTime () : DateTime.MinValue; } }

	public UIStageData stageData { get { return stageRankData != null ? UIStageData.Get (stageRankData.stageID) : null; } }

	/// <summary>There is an event and it has not ended.</summary>
	public bool isEventAvailable { get { return stageRankData != null && now < eventEndDate; } }

	/// <summary>The event's stage can still be played.</summary>
	public bool isStageAvailable { get { return isEventAvailable && stageData != null && now < stageEndDate; } }

	public int myScore { get { return userStageRankData != null ? userStageRankData.point : 0; } }
	public int myRank { get { return userStageRankData != null ? userStageRankData.rank : 0; } }
	public int friendScore { get { return userStageRankData != null ? userStageRankData.friendPoint : 0; } }
	public int friendRank { get { return userStageRankData != null ? userStageRankData.friendRank : 0; } }
	public int worldScore { get { return userStageRankData != null ? userStageRankData.worldPoint : 0; } }

	public int GetPointByType (Stage.RankRewardType rewardType)
	{
		switch (rewardType) {
		case Stage.RankRewardType.PERSONAL:
			return myScore;
		case Stage.RankRewardType.FRIEND:
			return friendScore;
		case Stage.RankRewardType.ALL:
			return worldScore;
		}
		return 0;
	}

	/// <summary>The player's index-th best score (0: none).</summary>
	public int GetBestRank (int index)
	{
		if (userStageRankData == null || userStageRankData.bestPoints == null || index >= userStageRankData.bestPoints.Count) {
			return 0;
		}
		return userStageRankData.bestPoints [index];
	}

	/// <summary>A reward of this kind of the event that the player has earned and not collected yet.</summary>
	public bool IsAnyRewardCanClaim (Stage.RankRewardType rewardType)
	{
		if (stageRankData == null) {
			return false;
		}
		RuntimeDB db = Game.runtimeData.db;
		return db.stageRankRewardTable.IsExists (x => x.stageRankID == stageRankData.stageRankID && x.type == rewardType && db.userStageRankRewardTable.IsExists (y => y.stageRankRewardID == x.stageRankRewardID && !y.collected));
	}

	public string GetBannerTextureName ()
	{
		return stageRankData != null ? stageRankData.banner : string.Empty;
	}

	public UnityEngine.Texture2D GetBannerTexture ()
	{
		return DLC.Loader.GetTexture2D (GetBannerTextureName ());
	}
}
