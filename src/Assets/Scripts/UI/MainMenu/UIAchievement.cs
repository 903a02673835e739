/*
 * Runs the achievements page, which switches between an in-progress list and a finished list with
 * a two-position toggle. Each show, switch and successful collect rebuilds the shared scroll view
 * through SetUp with the same layout numbers, then refreshes its icons. Collecting sends a server
 * request. The reply comes back through the COLLECT_ACHIEVEMENT listener registered in Awake,
 * which shows the rewards popup or an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievement : MainUI
{
	private const float BTN1_X = -60.2f;

	private const float BTN2_X = 59.8f;

	public Transform btn;

	public Text btnLabel;

	private UIAchievementScrollView uIAchievementScrollView;

	private bool isDoing = true;

	protected override void Awake()
	{
		EventManager.GetInstance().addEventListener(ServerEvent.COLLECT_ACHIEVEMENT.ToString(), base.gameObject, "getAchievementCallback");
		base.Awake();
		titleString = StringDefine.TITLE_ACHIEVEMENTS;
		uIAchievementScrollView = uIController.uIAchievementScrollView;
	}

	public override void Show()
	{
		base.Show();
		uIAchievementScrollView.SetUp(isDoing, -2f, 684f, 690f, -42.618f, -177f);
		UpdateScroll();
		uIAchievementScrollView.gameObject.SetActive(true);
		uIAchievementScrollView.Show();
		// false skips a second rebuild, because SetUp above has already built the list for the
		// current isDoing.
		updateBtn(false);
	}

	public override void Hide()
	{
		uIAchievementScrollView.Hide();
		uIAchievementScrollView.gameObject.SetActive(false);
		base.Hide();
	}

	public override void onClickBack()
	{
		uIController.PageShow(MainUIController.MainUIPage.LOGBOOK, true);
	}

	public void UpdateScroll(bool updateList = false)
	{
		if (updateList)
		{
			uIAchievementScrollView.UpdateAchievement(isDoing);
		}
		uIAchievementScrollView.UpdateAllIcon();
	}

	public void onClickGet(AchievementPopupData data)
	{
		ServerConnection.GetInstance().CollectAchievement(data.achievementID);
	}

	public void getAchievementCallback(ServerEvent e)
	{
		if (e.result == ServerEvent.ServerResultCode.SUCCESS)
		{
			uIAchievementScrollView.SetUp(isDoing, -2f, 684f, 690f, -42.618f, -177f);
			UpdateScroll();
			uIAchievementScrollView.OnScrollValueChanged();
			// The reply's "result" argument must be a MatchResultReturnServerData, or the cast
			// throws.
			uIController.showGetAllRewardPopup((MatchResultReturnServerData)e.arguments["result"]);
		}
		else
		{
			uIController.showErrorPopup(e.error, null);
		}
	}

	public void onClickBtn(int btnTag)
	{
		// Tag 0 selects in-progress and tag 1 selects finished. Pressing the tab that is already
		// selected changes nothing.
		if ((btnTag == 0 && !isDoing) || (btnTag == 1 && isDoing))
		{
			isDoing = !isDoing;
			updateBtn();
		}
	}

	private void updateBtn(bool updateList = true)
	{
		if (isDoing)
		{
			btn.localPosition = new Vector3(-60.2f, btn.localPosition.y, btn.localPosition.z);
			btnLabel.text = StringDefine.ACHIEVEMENT_DOING;
		}
		else
		{
			btn.localPosition = new Vector3(59.8f, btn.localPosition.y, btn.localPosition.z);
			btnLabel.text = StringDefine.ACHIEVEMENT_FINISHED;
		}
		if (updateList)
		{
			uIAchievementScrollView.SetUp(isDoing, -2f, 684f, 690f, -42.618f, -177f);
			UpdateScroll();
		}
	}
}
