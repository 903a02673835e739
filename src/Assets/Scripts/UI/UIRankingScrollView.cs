/*
 * Implements a recycling scroll list for ranking rows. At most MAX_ICON slot objects are created,
 * and they are reused as the view scrolls. Each RankingSlot keeps slotTag, the data index it
 * currently shows. SetUp loads the data for the chosen mode, then SetUpUI lays out the slots,
 * sizes the content and builds the scroll checkpoint list, and finally the slot tags are reset to
 * their list positions. UpdateIcon fills a slot from the list that matches rankingScrollType and
 * hides slots past slotCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRankingScrollView : UIScrollView
{
		public enum RankingScrollType
		{
				SCORE_REWARD,
				RANK_REWARD,
				LEADERBOARD
		}	

		protected const int MAX_ICON = 8;
		private const int MAX_ROW = 8;
	
		/// <summary>
		/// UpdateData empties both lists and then fills only the one for the requested mode.
		/// </summary>
		private List<RankServerData> rankServerDataList;
		private List<RankRewardData> rankRewardDataList;
		private RankingScrollType rankingScrollType;
		int slotCount;
		int youIndex;

		protected override void Awake ()
		{
				base.Awake ();
				rankServerDataList = new List<RankServerData> ();
				rankRewardDataList = new List<RankRewardData> ();
		}
		
		public void SetUpUI (int heroCount)
		{
				SetUpUI (heroCount, marginTop, marginBottom, scrollBar.GetComponent<RectTransform> ().sizeDelta.y, scrollBar.transform.localPosition.y, PADDINGY);
		}
		
		/// <summary>
		/// One row per item, so totalRow equals heroCount. offset is how far the top margin moves
		/// compared with the previous layout. It is added to iconY once, when slot 0 is reused, so
		/// the reused slots shift with the margin.
		/// </summary>
		public void SetUpUI (int heroCount, float marginTop, float marginBottom, float scrollBarH, float scrollBarY, float _paddingY)
		{
				PADDINGY = _paddingY;
				totalIconCount = heroCount;
				totalRow = heroCount;
				float offset = this.marginTop - marginTop;

				this.marginTop = marginTop;
				this.marginBottom = marginBottom;
				icon.gameObject.SetActive (true);
				
		
				scrollBar.GetComponent<RectTransform> ().sizeDelta = new Vector2 (scrollBar.GetComponent<RectTransform> ().sizeDelta.x, scrollBarH);
				scrollBar.transform.localPosition = new Vector3 (scrollBar.transform.localPosition.x, scrollBarY, scrollBar.transform.localPosition.z);
		
				int iconCount = IconList.Count;
				for (int i = 0; i < heroCount && i<MAX_ICON; i++) 
				{
						int t = i;
						RectTransform icon;

						if (i < iconCount) 
						{
								if (i == 0)
										iconY += offset;
								icon = IconList [i];
								icon.localPosition = GetPos (i);
						} else 
						{
								// New slots are cloned from the template icon and placed marginTop
								// below it, one PADDINGY step per index. Slot 0's position becomes
								// the base (iconX, iconY) that GetPos builds on.
								icon = (RectTransform)Instantiate (this.icon);
								icon.SetParent (scrollContent.transform);
								icon.localPosition = this.icon.localPosition;
								icon.localScale = this.icon.localScale;

								icon.anchoredPosition = this.icon.anchoredPosition;
								icon.anchorMax = this.icon.anchorMax;
								icon.anchorMin = this.icon.anchorMin;
								icon.pivot = this.icon.pivot;
								float posx = icon.localPosition.x;
								float posy = -marginTop + icon.localPosition.y + t * PADDINGY;
								if (i == 0) 
								{
										iconX = posx;
										iconY = posy;
								}
								icon.localPosition = new Vector3 (posx, posy, 0); 
								IconList.Add (icon);
						}
				}
		
				this.icon.gameObject.SetActive (false);
		
				// Content height covers every row plus both margins and is never smaller than the
				// viewport. Leaderboard example: PADDINGY -160, 10 rows, margins 78 and 648 give
				// 160*9 + 726 = 2166.
				float offsetH = -PADDINGY * (totalIconCount - 1) + marginBottom + marginTop;
				float spareH = scrollContent.parent.gameObject.GetComponent<RectTransform> ().sizeDelta.y;
				if (offsetH < spareH) {
						offsetH = spareH;
				}
				scrollContent.sizeDelta = new Vector2 (scrollContent.sizeDelta.x, offsetH);

				// CheckScrollList holds scroll-bar values running from 1 at the top down to 0: one
				// per row beyond MAX_ROW, plus the two ends. It is rebuilt only when its length no
				// longer matches. With 8 rows or fewer it stays empty. Example: 12 rows gives
				// extraRow 4 and gap 0.2, and for i=1 value = 1 - (6/12*0.2 + 3/12) = 0.65.
				if (CheckScrollList.Count != totalRow - MAX_ROW + 2 || CheckScrollList.Count == 0) {
						CheckScrollList.RemoveRange (0, CheckScrollList.Count);
						extraRow = totalRow - MAX_ROW;
						if (extraRow > 0) {
								float gap = 1f / (extraRow + 1f);
								CheckScrollList.Add (1f);
								for (int i = 1; i < extraRow + 1; i++) {
										float value = gap * i;
										float x = totalRow;
										value = 1f - ((x - 3f - 3f) / x * value + 3f / x);
										CheckScrollList.Add (value);
								}
								CheckScrollList.Add (0f);
						}
				}
		
				lastScrollIndex = 0;
				currentScrollIndex = 0;
		}
		
		/// <summary>
		/// When the scroll index grows, each step moves the top slot to the end of IconList and
		/// redraws it for data index MAX_ICON + i. When the index shrinks, the last slot moves to
		/// the front for index i - 1. Either way IconList keeps the on-screen order.
		/// </summary>
		protected override void UpdateScrollContent ()
		{
				if (lastScrollIndex < currentScrollIndex) {
						for (int i = lastScrollIndex; i < currentScrollIndex; i++) {
								RectTransform icon = IconList [0];
								IconList.Add (icon);
								IconList.RemoveAt (0);
								icon = UpdateIcon (icon, MAX_ICON + i, MAX_ICON - 1);        
						}     
				} else {
						for (int i = lastScrollIndex; i > currentScrollIndex; i--) {
								RectTransform icon = IconList [MAX_ICON - 1];
								icon = UpdateIcon (icon, i - 1, MAX_ICON - 1);
								IconList.Insert (0, icon);    
								IconList.RemoveAt (MAX_ICON);
						}
				}
		}

		/// <summary>
		/// Slot id sits id*PADDINGY from the base position; PADDINGY is negative, so higher ids lie
		/// lower.
		/// </summary>
		protected override Vector3 GetPos (int id)
		{
				return new Vector3 (iconX, iconY + (id * PADDINGY), 0);
		}
		
		public void SetUp (RankingScrollType rankingScrollType, float marginTop = 120, float marginBottom = 255, float scrollBarH = 610, float scrollBarY = -80.636f, float slotPadding = -128)
		{
				this.rankingScrollType = rankingScrollType;
				UpdateData (rankingScrollType);
				if (rankingScrollType == RankingScrollType.LEADERBOARD) {
						slotCount = rankServerDataList.Count;
				}else if (rankingScrollType == RankingScrollType.RANK_REWARD || rankingScrollType == RankingScrollType.SCORE_REWARD) {
						slotCount = rankRewardDataList.Count;
				}
				
				SetUpUI (slotCount, marginTop, marginBottom, scrollBarH, scrollBarY, slotPadding);

				// Tags restart from each slot's position in IconList, so after a mode change slot
				// i shows item i again.
				for (int i=0; i<IconList.Count; i++) {
						IconList [i].GetComponent<RankingSlot> ().slotTag = i;
				}
				
				SetUpSlotStatusList (slotCount);
		}

		/// <summary>
		/// In LEADERBOARD mode youIndex becomes the first entry whose userID matches the player's.
		/// If no entry matches, it keeps its previous value.
		/// </summary>
		public void UpdateData (RankingScrollType rankingScrollType)
		{
				rankServerDataList.Clear ();
				rankRewardDataList.Clear ();
				
				if (rankingScrollType == RankingScrollType.LEADERBOARD) {
						rankServerDataList = ServerConnection.GetInstance ().GetRanking ().rank;
						int userId = (int)GlobalData.GetInstance().playerProfile.userId;
						for(int i=0; i<rankServerDataList.Count; i++)
						{
								if(rankServerDataList[i].userID == userId)
								{
										youIndex = i;
										break;
								}
						}
				} else if (rankingScrollType == RankingScrollType.RANK_REWARD) {
						rankRewardDataList = ServerConnection.GetInstance ().GetRankRankReward ();
				} else if (rankingScrollType == RankingScrollType.SCORE_REWARD) {
						rankRewardDataList = ServerConnection.GetInstance ().GetRankPointReward ();
				}

		}
		
		/// <summary>
		/// Slots whose stored tag is past the current item count are hidden, for example after the
		/// list shrinks; the rest are redrawn.
		/// </summary>
		public void UpdateAllIcon ()
		{
				for (int i = 0; i < IconList.Count; i++) {
						int slotTag = IconList [i].GetComponent<RankingSlot> ().slotTag;
						if (slotTag >= slotCount) {
								IconList [i].gameObject.SetActive (false);
						} else {
								UpdateIcon (i, slotTag);
						}
				}
		}
		
		public override void UpdateIcon (int btnId, int slotId)
		{
				RankingSlot icon = IconList [btnId].GetComponent<RankingSlot> ();
				icon.slotTag = slotId;
		
				if (slotId >= slotCount) {
						icon.gameObject.SetActive (false);
						return;
				} else {
						icon.gameObject.SetActive (true);
				}
		
				if (rankingScrollType == RankingScrollType.LEADERBOARD) {
						icon.setupLeaderboard (rankServerDataList [slotId]);
				} else if (rankingScrollType == RankingScrollType.RANK_REWARD) {
						icon.setupRankPrize (rankRewardDataList [slotId]);
				} else if (rankingScrollType == RankingScrollType.SCORE_REWARD) {
						// Score prizes are drawn against the player's current points, which are 0
						// when there is no user rank.
						int point = 0;
						if(ServerConnection.GetInstance().GetRanking().userRank != null)
								point = ServerConnection.GetInstance().GetRanking().userRank.point;
						icon.setupScorePrize (rankRewardDataList [slotId], point);
				}
		
		}
		
		/// <summary>
		/// The player's list index is used directly as a CheckScrollList index, clamped to the last
		/// entry. With no checkpoints the bar does not move.
		/// </summary>
		public void goToUser ()
		{
				if (CheckScrollList.Count == 0)
						return;
				scrollBar.value = CheckScrollList[Mathf.Min (youIndex, CheckScrollList.Count - 1)];
		}
}
