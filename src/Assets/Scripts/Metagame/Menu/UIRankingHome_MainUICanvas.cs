/*
 * Ranking home page. Setup expects UIRankingData as parameter 0. When that parameter is missing,
 * Setup listens for the ranking sync event, requests a sync, and OnRankingSynced later reruns
 * Setup with a new UIRankingData. When the event is available, the banner texture is downloaded
 * before the sections are laid out. After the page shows, a timer runs EventTimeout at the event
 * end date, or at once when no event is running; EventTimeout shows a timeout dialog and returns
 * to the battle entry page.
 */
using UnityEngine;
using UnityEngine.UI;

using API;
using DLC;

public class UIRankingHome_MainUICanvas : MainUICanvas
{
	UIRankingData rankingData;
	public RectTransform mainContent_RT;
	public UIRankingHome_ComponentBase[] components;

	public override MainUITitleBar.Setting SetupTitleBar ()
	{
		return new MainUITitleBar.Setting ("TITLE_RANKING");
	}

	public override int GetLivClassroomGroupID ()
	{
		return 10;
	}

	public override void OnClickBack ()
	{
		Game.mainUIController.PageShow (MainUIController.MainUIPage.BATTLE_ENTRY, true);
	}

	// Main Process

	public override void Setup ()
	{
		// first parameter must be UIRankingData type
		rankingData = GetParameter<UIRankingData> (0);

		if (rankingData == null) {
			// the event's leaderboards and rewards come with the ranking sync
			EventManager.GetInstance ().addEventListener (ServerEvent.RANKING_SYNC, gameObject, "OnRankingSynced");
			serverConnection.SyncRanking ();
			return;
		}

		if (rankingData.isEventAvailable) {
			// Image Download
			AddDownloadAsset (new TextureRawBundleAsset (rankingData.GetBannerTextureName ()));
			// The layout and base.Setup wait for the download callback, so the sections are built
			// only after the banner is fetched.
			StartDownload (() => {
				SetupLayout ();

				base.Setup ();
			}, DownloadType.SHORT_DOWNLOAD);
		}
		else {
			SetupLayout ();

			base.Setup ();
		}
	}

	void OnRankingSynced (ServerEvent e)
	{
		// The listener is removed first so that a later sync does not rerun Setup. On failure an
		// error popup is shown, but Setup still continues.
		EventManager.GetInstance ().removeEventListener (ServerEvent.RANKING_SYNC, gameObject);
		if (e.result != ServerEvent.ServerResultCode.SUCCESS) {
			Game.mainUIController.showErrorPopup (e.error);
		}
		parameters = new object[] { new UIRankingData () };
		Setup ();
	}

	public override void OnAfterShow ()
	{
		if (rankingData.isEventAvailable) {
			TimerComponent.Add (gameObject, rankingData.eventEndDate, EventTimeout, false);
		}
		else {
			EventTimeout ();
		}

		base.OnAfterShow ();
	}

	void EventTimeout ()
	{
		MainUIPopUpController.ShowSimple ("UI_RANKING_DIALOG_TIMEOUT", () => {
			Game.mainUIController.PageShow (MainUIController.MainUIPage.BATTLE_ENTRY, true);
		});
	}

	void SetupLayout ()
	{
		// Without an event, all of the content is hidden and no section is set up.
		if (!rankingData.isEventAvailable) {
			// Hide components on rankingData is not available.
			mainContent_RT.gameObject.SetActive (false);
		}
		else {
			foreach (var i in components) {
				i.Setup (this, rankingData);
			}
		}
	}
}
