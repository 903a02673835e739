/*
 * Drives the ranking leaderboard page. On Show it fills in the player's own score and rank from
 * the server ranking data. It then sets up the scroll view it shares with the controller for
 * LEADERBOARD rows, using fixed layout values, redraws the icons and makes the view visible. Hide
 * reverses this before the base hide runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingLeaderboard : MainUI
{
		public Text scoreLabel;
		public Text rankLabel;
		public Button toButton;
		UIRankingScrollView uIRankingScrollView;

		protected override void Awake ()
		{
				base.Awake ();	
				titleString = StringDefine.TITLE_RANKING_LEADBOARD;
				uIRankingScrollView = uIController.uIRankingScrollView;
		}
    
		public override void Show ()
		{
				base.Show ();
				setup ();
				uIRankingScrollView.SetUp (UIRankingScrollView.RankingScrollType.LEADERBOARD, 78f, 648f, 690f, -42.618f, -160f);
				UpdateScroll ();
				uIRankingScrollView.gameObject.SetActive (true);
				uIRankingScrollView.Show ();
		}
    
		public override void Hide ()
		{
				uIRankingScrollView.Hide ();
				uIRankingScrollView.gameObject.SetActive (false);
				base.Hide ();
		}
		
		public override void onClickBack ()
		{
				uIController.PageShow (MainUIController.MainUIPage.RANKING, true);
		}
		
		public void UpdateScroll (bool updateList = false)
		{
				if (updateList) {
						uIRankingScrollView.UpdateData (UIRankingScrollView.RankingScrollType.LEADERBOARD);
				}
				uIRankingScrollView.UpdateAllIcon ();
		}
		
		void setup ()
		{
				RankServerData userRank = ServerConnection.GetInstance ().GetRanking ().userRank;
				// With no user rank the score reads 0 and the rank reads "-". TryParse then fails
				// and the jump-to-you button is hidden; any numeric rank shows it.
				scoreLabel.text = (userRank == null ? 0 : userRank.point) + string.Empty;
				rankLabel.text = userRank == null ? "-" : userRank.rank.ToString ();
				int num;
				toButton.gameObject.SetActive (int.TryParse(rankLabel.text, out num));
		}

		public void onClickToYou ()
		{
				uIRankingScrollView.goToUser ();
		}
}
