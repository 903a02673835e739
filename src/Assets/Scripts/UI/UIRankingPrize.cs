/*
 * Shows the ranking prize lists and switches between score-reward and rank-reward rows in the
 * scroll view it shares with the controller. The showingScore flag picks the mode. setupScroll
 * rebuilds the scroll view for that mode, moves the tab button to the left or right x position and
 * sets its text. It then redraws the list and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingPrize : MainUI
{
		private const float BTN_X1 = -60.2f;
		private const float BTN_X2 = 60.2f;
		public GameObject rankRewardGroup;
		public Transform button;
		public Text buttonText;
		UIRankingScrollView uIRankingScrollView;
		bool showingScore = true;

		protected override void Awake ()
		{
				base.Awake ();	
				titleString = StringDefine.TITLE_RANKING_PRIZE;
				uIRankingScrollView = uIController.uIRankingScrollView;
		}
    
		public override void Show ()
		{
				base.Show ();
				setupScroll ();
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
		
		/// <summary>
		/// Passing true reloads the data for the current mode before each slot is redrawn from its
		/// slotTag.
		/// </summary>
		public void UpdateScroll (bool updateList = false)
		{
				if (updateList) {
						uIRankingScrollView.UpdateData (showingScore ? UIRankingScrollView.RankingScrollType.SCORE_REWARD : UIRankingScrollView.RankingScrollType.RANK_REWARD);
				}
				uIRankingScrollView.UpdateAllIcon ();
		}

		/// <summary>
		/// Tag 0 selects score rewards and tag 1 selects rank rewards. Clicking the tab that is
		/// already active does nothing, so the list is rebuilt only when the mode changes.
		/// </summary>
		public void onClickButton (int tag)
		{
				if (tag == 0 && !showingScore) {
						showingScore = !showingScore;
						setupScroll ();
				} else if (tag == 1 && showingScore) {
						showingScore = !showingScore;
						setupScroll ();
				}
		}
		
		void setupScroll ()
		{
				if (showingScore) {
						// Both modes use the same layout values and hide rankRewardGroup; only the
						// reward type, button position and button text differ.
						uIRankingScrollView.SetUp (UIRankingScrollView.RankingScrollType.SCORE_REWARD, -2f, 644f, 690f, -42.618f, -160f);
						rankRewardGroup.SetActive (false);
						button.localPosition = new Vector3 (BTN_X1, button.localPosition.y, button.localPosition.z);
						buttonText.text = StringDefine.RANKING_SLOT_TYPE1;
				} else {
						uIRankingScrollView.SetUp (UIRankingScrollView.RankingScrollType.RANK_REWARD, -2f, 644f, 690f, -42.618f, -160f);
						rankRewardGroup.SetActive (false);
						button.localPosition = new Vector3 (BTN_X2, button.localPosition.y, button.localPosition.z);
						buttonText.text = StringDefine.RANKING_SLOT_TYPE2;
				}
				UpdateScroll ();
				uIRankingScrollView.gameObject.SetActive (true);
				uIRankingScrollView.Show ();
		}
		
		
}
