/*
 * Cooperation leaderboard page, opened with a UIRankingData and a CoopLeaderboardMode as its two
 * parameters. In world mode it lists the server's rank entries in rank order. In friend mode it
 * matches the friend rank entries against the friend list, sorts by points from highest to lowest,
 * and numbers the rows from 1. Back returns to the ranking page with the same ranking data, so
 * that page does not sync again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;


public class UIRankingCoopLeaderboard_MainUICanvas : MainUICanvas
{
	CoopLeaderboardMode currentMode;
	UIRankingData rankingData;

	public GameObject listViewObjectPrefab;
	public RectTransform listViewParent_RT;

	ListView<UIRankingCoopLeaderboard_ListViewData, UIRankingCoopLeaderboard_ListViewObject> listView;


	public override MainUITitleBar.Setting SetupTitleBar ()
	{
		// Any mode other than FRIEND_RANK uses the personal title key.
		return new MainUITitleBar.Setting (currentMode == CoopLeaderboardMode.FRIEND_RANK ? "RANKING_RANK_FRIEND" : "RANKING_RANK_PERSONAL");
	}

	public override void Setup ()
	{
		// first parameter must be UIRankingData
		rankingData = GetParameter<UIRankingData> (0);

		// last parameter must be CoopLeaderboardMode
		currentMode = GetParameter<CoopLeaderboardMode> (1);

		var listViewSetting = new ListViewSetting (listViewObjectPrefab, listViewParent_RT);
		listViewSetting.SetOverflow (150, 100);
		listViewSetting.objectsPadding = 5;
		listViewSetting.scrollBarMargin = -15;

		listView = new ListView<UIRankingCoopLeaderboard_ListViewData, UIRankingCoopLeaderboard_ListViewObject> (listViewParent_RT, listViewSetting);

		var dataList = new List<UIRankingCoopLeaderboard_ListViewData> ();

		if (currentMode == CoopLeaderboardMode.WORLD_RANK) {
			rankingData.rankDatas.Sort ((x, y) => x.rank.CompareTo (y.rank));

			foreach (var i in rankingData.rankDatas) {
				var data = new UIRankingCoopLeaderboard_ListViewData (i.userID, i.name, i.point, new UIHeroData (i.card));
				// World rows keep the rank given by the server rather than their position in the
				// list.
				data.SetRank (i.rank);
				dataList.Add (data);
			}

			dataList.Sort ((x, y) => x.rank.CompareTo (y.rank));
		}
		else if (currentMode == CoopLeaderboardMode.FRIEND_RANK) {
			//데이타값이 없을 때 생략되므로 friendList는 정렬순서를 보장받을 수 없음
			var friendList = serverConnection.GetFriendList ();

			for (var i = 0; i < rankingData.friendRankDatas.Count; i++) {
				var rankData = rankingData.friendRankDatas [i];

				// The player's own entry is built from local player data: name and hero.
				if (rankData.userID == (int)Game.playerData.userId) {
					dataList.Add (new UIRankingCoopLeaderboard_ListViewData (rankData.userID, Game.playerData.username, rankData.point, Game.playerHeroData));
				}
				else {
					var friend = friendList.Find (o => o.userID == rankData.userID);
					// Entries whose user is not found in the friend list are dropped and get no
					// rank.
					if (friend != null) {
						dataList.Add (new UIRankingCoopLeaderboard_ListViewData (rankData.userID, friend.name, rankData.point, new UIHeroData (friend.card)));
					}
				}
			}

			// Highest points come first. For example, points 900, 1200 and 300 become rank 1 for
			// 1200, rank 2 for 900 and rank 3 for 300. Equal points still get consecutive ranks.
			dataList.Sort ((x, y) => y.point.CompareTo (x.point));

			for (var i = 0; i < dataList.Count; i++) {
				dataList [i].SetRank (i + 1);
			}
		}

		listView.Setup (dataList.ToArray (), 1);

		base.Setup ();
	}

	public override void OnClickBack ()
	{
		Game.mainUIController.PageShow (MainUIController.MainUIPage.RANKING, true, rankingData);
	}
}
