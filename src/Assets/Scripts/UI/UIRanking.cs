/*
 * Drives the ranking-event screen. On show it loads ranking data from the server connection and
 * resyncs it when more than an hour has passed since the last successful sync. It fills labels
 * with the stage's AP cost, the description, the user's rank and score, a countdown to the event
 * end and the next reward threshold. setup reads rankingData, so it runs only after that is set.
 * syncCallback reruns setup after a successful sync, and the end of the countdown returns to the
 * main page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIRanking : MainUI
{
		/// <summary>
		/// Seconds allowed between ranking resyncs (3600 is one hour).
		/// </summary>
		const int AUTO_UPDATE_TIME = 3600;
		public Image banner;
		public Text apLabel;
		public Text timeLeftLabel;
		public Text desLabel;
		public Text rankLabel;
		public Text scoreLabel;
		public Text nextScoreLabel;
		public GameObject content;
    
		DateTime lastTime;
		TimerComponent timer;
		
		RankingData rankingData;
		private int score;
		private string rank;

		protected override void Awake ()
		{
	  
				base.Awake ();	
				titleString = StringDefine.TITLE_RANKING;
				// MinValue makes the gap on the first Show exceed AUTO_UPDATE_TIME, so a sync is
				// always requested then.
				lastTime = DateTime.MinValue;
				
		}
    
		public override void Show ()
		{
				base.Show ();
				checkAutoUpdate ();
		}
    
		public override void Hide ()
		{
				content.SetActive (false);
				base.Hide ();
		}
		
		public override void onClickBack ()
		{
				uIController.PageShow (MainUIController.MainUIPage.MAIN, true);
		}
		
		
		void setup ()
		{
				content.SetActive (true);
				banner.sprite = null;
				apLabel.text = ServerConnection.GetInstance ().GetStage (rankingData.stageID).requiredAp + " AP";
				desLabel.text = rankingData.description;
				score = 0;
				rank = string.Empty;
				if(rankingData.userRank == null)
				{
						rank = "-";
						rankLabel.text = rank;
				}
				else
				{
						rank = rankingData.userRank.rank.ToString() + string.Empty;
						rankLabel.text = rank;
						score = rankingData.userRank.point;
				}
	
				scoreLabel.text = score + string.Empty;
				timer = GetComponent<TimerComponent> ();
				if (timer == null) {
						timer = gameObject.AddComponent<TimerComponent> ();
				} else {
						// An existing timer is switched off before the new end-date timer is
						// added.
						timer.enable = false;
				}
				
				DateTime endTime = rankingData.endDate;
				timer.addTimer (setTimerLabel, endTime, TimerController.TimeStringType.CHINESE, timerEnd);
				
				int minScore = 0;
				int minPoint = 0;
				foreach (RankRewardData r in ServerConnection.GetInstance().GetRankPointReward()) {
						// minScore keeps the negative gap closest to zero, which selects the
						// smallest threshold above the score. For score 120 and thresholds 100,
						// 150 and 300, the gaps are -50 and -180, so 150 is shown. When no
						// threshold exceeds the score, the label shows 0.
						if (score - r.totalPoint < 0 && (minScore == 0 || score - r.totalPoint > minScore)) {
								minScore = score - r.totalPoint;
								minPoint = r.totalPoint;
						}
				}
				nextScoreLabel.text = minPoint + string.Empty;
		}
		
		
		void checkAutoUpdate ()
		{
				if (rankingData == null) {
						rankingData = ServerConnection.GetInstance ().GetRanking ();
						// Fills the labels from cached data before any sync reply arrives.
						setup ();
				}
				
				DateTime currentTime = TimerController.getInstance ().getCurrentTime ();
				if ((currentTime - lastTime).TotalSeconds > AUTO_UPDATE_TIME) {
						// The reply is routed to syncCallback by its method name.
						EventManager.GetInstance ().addEventListener (ServerEvent.RANKING_SYNC, gameObject, "syncCallback");
						ServerConnection.GetInstance ().SyncRanking ();
				} else {
						setup ();
				}
		}
		
		public void syncCallback (ServerEvent e)
		{
				if (e.result == ServerEvent.ServerResultCode.SUCCESS) {
						rankingData = ServerConnection.GetInstance ().GetRanking ();
						// lastTime moves only on success, so a failed sync is retried on the next
						// Show.
						lastTime = TimerController.getInstance ().getCurrentTime ();
						setup ();
				} else {	
						uIController.showErrorPopup (e.error);
				}
		}

		public void setTimerLabel (string txt)
		{
				timeLeftLabel.text = String.Format (StringDefine.SPECIAL_EVENT_TIME_LEFT,txt);
		
		}

		public void timerEnd ()
		{
				timer.enable = false;
				uIController.PageShow (MainUIController.MainUIPage.MAIN, true);
		}

		public void onClickStart ()
		{
				uIController.selectedWorldId = 8;
				uIController.selectedStageId = rankingData.stageID;
				uIController.isHardMode = false;
				uIController.PageShow (MainUIController.MainUIPage.FRIENDSELECT, true);
		}

		public void onClickPrize ()
		{
				uIController.PageShow (MainUIController.MainUIPage.RANKINGPRIZE, true);
		}

		public void onClickLeaderboard ()
		{
				uIController.PageShow (MainUIController.MainUIPage.RANKINGLEADERBOARD, true);
		}

}
