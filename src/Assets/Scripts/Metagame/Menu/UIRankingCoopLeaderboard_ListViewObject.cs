/*
 * Draws one cooperation leaderboard row: name, rank and score, plus a badge shown only on the
 * player's own row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingCoopLeaderboard_ListViewObject : ListViewObject
{
	public Text title_Label;
	public Text rank_Label;
	public Text score_Label;

	public GameObject myBadge;
	public RectTransform heroIconContainers_RT;
	SlotIcon slotIcon;

	protected override void Refresh (ListViewData listViewData)
	{
		var data = (UIRankingCoopLeaderboard_ListViewData)listViewData;

		title_Label.text = data.username;
		rank_Label.text = data.rank.ToString ();
		score_Label.text = data.scorceText;

		myBadge.SetActive (data.isMe);

		// The slot icon is loaded once for each row object and reused when the row is refreshed
		// with other data.
		if (slotIcon == null) {
			slotIcon = SlotIcon.Load (heroIconContainers_RT);
		}

		slotIcon.Setup (new SlotIconData (data.heroData).SetHeroLayoutType (SlotIcon.HeroLayoutType.FULL_INFO_1).SetIsAutoLongTapAction (true, false).SetShadow (true));
	}

	/// <summary>
	/// Unloads the slot icon when the row is destroyed; a row that was never refreshed has no icon.
	/// </summary>
	public void OnDestroy ()
	{
		if (slotIcon != null) {
			slotIcon.Unload ();
		}
	}
}
