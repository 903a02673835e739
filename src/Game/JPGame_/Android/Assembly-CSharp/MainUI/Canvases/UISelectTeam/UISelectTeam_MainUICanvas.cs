/*
 * Runs the team and partner selection screen for a stage. Setup builds the friend list view, then
 * fetches friends asynchronously; only when they arrive does it build the team snap view, fill the
 * friend list and call the base setup. The chosen team's server index is stored in settings and
 * saved whenever the snap view reports standby or a friend is picked, and picking a friend opens
 * the stage info popup with stage, friend and team. The last list row switches between the short
 * and full friend fetch, refetching and rebuilding the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISelectTeam_MainUICanvas : MainUICanvas
{
	UIStageData stageData;

	public RectTransform dotContainer_RT;
	public Image dot_Image;
	List<Image> dotImages;
	
	public GameObject leftButton_GO;
	public GameObject rightButton_GO;
	
	public GameObject snapViewObjectPrefab;
	public RectTransform snapViewParent_RT;
	SnapView<UISelectTeam_MyTeam_SnapViewData, UISelectTeam_MyTeam_SnapViewObject> snapView;
	
	public GameObject listViewObjectPrefab;
	public RectTransform listViewParent_RT;
	private ListView<UISelectTeam_FriendList_ListViewData, UISelectTeam_FriendList_ListViewObject> listView;
	
	List<UIFriendData> friendDatas = new List<UIFriendData>();
	List<UISelectTeam_MyTeam_SnapViewData> teamSnapViewDatas = new List<UISelectTeam_MyTeam_SnapViewData>();

	public override void OnClickBack()
	{
		// Ranking stages return to the ranking page; all others return to stage selection for the
		// stage's chapter.
		if(stageData.chapterData.worldType == World.WorldType.RANK){
			Game.mainUIController.PageShow(MainUIController.MainUIPage.RANKING, true, new object[0]);
		}
		else 
		{
			Game.mainUIController.PageShow(MainUIController.MainUIPage.STAGE_SELECTION, true, new object[] { stageData.chapterData });
		}
	}

	public override void Setup ()
	{
		stageData = GetParameter<UIStageData>();

		ListViewSetting setting = new ListViewSetting(listViewObjectPrefab, listViewParent_RT);
		setting.haveMask = false;
		setting.objectsPadding = 10f;
		setting.scrollBarMargin = -15f;
		setting.SetOverflow(25f, 50f);
		listView = new ListView<UISelectTeam_FriendList_ListViewData, UISelectTeam_FriendList_ListViewObject>(listViewParent_RT, setting);
		
		// base.Setup runs inside the callback, so it follows the friend fetch and the building of
		// both views.
		UpdateList((friendDatas) => {
			this.friendDatas = friendDatas;
			SetupMyTeams();
			SetupFriends();
			base.Setup();
		});
	}

	/// <summary>
	/// The runtime flag picks the short or the full friend sync; both feed the same deduplication.
	/// </summary>
	private void UpdateList(System.Action<List<UIFriendData>> onComplete)
	{
		// Request Friend Server Datas
		if (!Game.runtimeData.isShowMorePartner)
		{
			new API.Social.FriendSync((friends) => {
				ConstructFriendDatas (friends, onComplete);
			}, false);
		}
		else
		{
			new API.Social.FriendSyncAll((friends) => {
				ConstructFriendDatas (friends, onComplete);
			}, false);
		}
	}

	private void ConstructFriendDatas(List<FriendData> friendServerDatas, System.Action<List<UIFriendData>> onComplete)
	{
		List<UIFriendData> friendDatas = new List<UIFriendData>();
		List<string> friendHashs = new List<string>();
		
		// Keeps the first friend for each hash, in server order: entries A, B, A2 where A2 hashes
		// like A yield A and B.
		foreach (FriendData friendServerData in friendServerDatas)
		{
			UIFriendData friendData = new UIFriendData(friendServerData);
			string hash = friendData.GetHash();
			if (!friendHashs.Contains(hash))
			{
				friendHashs.Add(hash);
				friendDatas.Add(friendData);
			}
		}

		onComplete.Invoke (friendDatas);
	}

	public override MainUITitleBar.Setting SetupTitleBar ()
	{
		MainUITitleBar.Setting titleBarSetting = new MainUITitleBar.Setting(StringDefine.TITLE_SELECT_FRIEND);
		UIDefine.ListOrder ordering = SortAndFilter.GetSavedOrdering (SortAndFilter.Type.PARTNER);
		// The button text shows the saved partner ordering.
		titleBarSetting.SetActionButton(SortAndFilter.GetOrderingText (ordering), () =>
		{
			_ShowSortingPopUp();
		});
		return titleBarSetting;
	}

	void _ShowSortingPopUp()
	{
		// After a sort or filter change the button text follows the new order and the friend list
		// rebuilds, keeping its scroll position.
		ShowSortingPopUp(new MainUISortingPopup.Setting(SortAndFilter.Type.PARTNER, (haveUpdate, order, filter) => {
			titleBar.SetActionButtonText(SortAndFilter.GetOrderingText (order));
			SetupFriends ();
		}));
	}
	
	private void SetupDots(int index)
	{
		for (int i = 0; i < dotImages.Count; i++) 
		{
			dotImages[i].gameObject.SetActive(true);
			// The current page's dot gets alpha 0.7, the others 0.25.
			if(i == index)
				dotImages[i].SetAlpha (0.7f);
			else
				dotImages[i].SetAlpha (0.25f);
		}
	}
	
	private void SetupMyTeams()
	{
		SnapViewSetting setting = new SnapViewSetting(SnapViewSetting.Mode.HORIZONTAL, snapViewObjectPrefab, snapViewParent_RT);
		setting.haveMask = false;
		setting.canLoop = true;
		// On standby the current page is saved as the last team and the dots move to it.
		setting.SetOnStandBy(() => {
			OnSnapViewChange(snapView.currentIndex);
		});
		snapView = new SnapView<UISelectTeam_MyTeam_SnapViewData, UISelectTeam_MyTeam_SnapViewObject>(setting);
		
		// SetupData
		List<Team> teams = ServerConnection.GetInstance().GetTeamList();
		dotImages = new List<Image>();
		teamSnapViewDatas = new List<UISelectTeam_MyTeam_SnapViewData>();
		// Counts teams whose first hero slot is set; this count goes to each page for its dots and
		// is separate from which teams get pages below.
		int totalTeams = teams.FindAll((x) => x.heroes != null && x.heroes.Count > 0 && x.heroes[0] != null).Count;
		for (int i = 0; i < teams.Count; i++)
		{
			UITeamData teamData = new UITeamData(teams[i]);

			// Only teams with a leader get a page and a dot; serverIndex keeps their position in
			// the server list.
			if (teamData.haveLeader)
			{
				teamSnapViewDatas.Add(new UISelectTeam_MyTeam_SnapViewData(i, totalTeams, stageData, teamData));
				dotImages.Add(iMono.InstantiateAt<Image>(dot_Image.gameObject, dotContainer_RT));
			}
		}
		
		// Maps the saved team to a page: with teams A (leader), B (no leader), C (leader),
		// lastTeam 1 has no page, so FindIndex gives -1 and the clamp picks page 0; lastTeam 2
		// gives page 1.
		int defaultIndex = Mathf.Clamp(GlobalData.GetInstance().gameSetting.lastTeam, 0, teams.Count - 1);
		int index = teamSnapViewDatas.FindIndex((x) => x.serverIndex == defaultIndex);
		int currentIndex = Mathf.Clamp(index, 0, teamSnapViewDatas.Count - 1);
		snapView.Setup(teamSnapViewDatas.ToArray(), currentIndex);
		
		// Setup Dots
		SetupDots (currentIndex);

		// Setup Directional Buttons
		leftButton_GO.SetActive(teamSnapViewDatas.Count > 1);
		// Both arrows, the left one above included, appear only with more than one page.
		rightButton_GO.SetActive(teamSnapViewDatas.Count > 1);
	}

	private void OnSnapViewChange(int index)
	{
		GlobalData.GetInstance().gameSetting.lastTeam = teamSnapViewDatas[index].serverIndex;
		GlobalData.GetInstance().Save("lastTeamNo", teamSnapViewDatas[index].serverIndex.ToString());
		SetupDots(snapView.currentIndex);
	}

	private void SetupFriends(bool restorePosition = true)
	{
		List<UIFriendData> filteredFriendDatas = new List<UIFriendData>();

		filteredFriendDatas = SortAndFilter.GetSortedPartners(friendDatas);
		
		List<UISelectTeam_FriendList_ListViewData> datas = new List<UISelectTeam_FriendList_ListViewData>();
		foreach (UIFriendData friendData in filteredFriendDatas)
		{
			datas.Add(new UISelectTeam_FriendList_ListViewData(stageData, friendData));
		}

		// A toggle row always ends the list: show less while all partners are shown, show more
		// otherwise.
		datas.Add(new UISelectTeam_FriendList_ListViewData(Game.runtimeData.isShowMorePartner ? UISelectTeam_FriendList_ListViewData.Mode.SHOWLESS : UISelectTeam_FriendList_ListViewData.Mode.SHOWMORE));

		// The empty message mentions the filter unless the saved filter is ALL.
		listView.listViewSetting.emptyText = Translate.T(SortAndFilter.GetSavedFiltering(SortAndFilter.Type.PARTNER) == HeroFilter.ALL ? "PARTNER_SELECT_EMPTY" : "PARTNER_SELECT_EMPTY_WITH_FILTER");
		listView.Refresh(datas.ToArray(), OnClickedPartner, restorePosition);
	}
	
	public void SwitchTeamPrev()
	{
		if (snapView != null)
			snapView.Prev();
	}
	
	public void SwitchTeamNext()
	{
		if (snapView != null)
			snapView.Next();
	}

	public void OnClickedPartner(UISelectTeam_FriendList_ListViewData listData, UISelectTeam_FriendList_ListViewObject listObject)
	{
		AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

		if (listData.mode == UISelectTeam_FriendList_ListViewData.Mode.FRIEND)
		{
			// Saves the current page's team as the last team before opening the stage info popup.
			GlobalData.GetInstance().gameSetting.lastTeam = teamSnapViewDatas[snapView.currentIndex].serverIndex;
			GlobalData.GetInstance().Save("lastTeamNo", teamSnapViewDatas[snapView.currentIndex].serverIndex.ToString());
			
			UIStageInfo_PopUp infoPopUp = MainUIConfig.GetInstance().GetStageInfoPopup();
			infoPopUp.SetupAndShow(stageData, listData.friendData, teamSnapViewDatas[snapView.currentIndex].teamData);
		}
		else if (listData.mode == UISelectTeam_FriendList_ListViewData.Mode.SHOWMORE)
		{
			// The flag is set before UpdateList so the full sync is used; the sorting popup opens
			// and the list rebuilds without restoring its scroll position.
			Game.runtimeData.isShowMorePartner = true;
			UpdateList((friendDatas) => {
				_ShowSortingPopUp ();
				this.friendDatas = friendDatas;
				SetupFriends(false);
			});
		}
		else if (listData.mode == UISelectTeam_FriendList_ListViewData.Mode.SHOWLESS)
		{
			// Clearing the flag switches back to the short sync before the list rebuilds.
			Game.runtimeData.isShowMorePartner = false;
			UpdateList((friendDatas) => {
				this.friendDatas = friendDatas;
				SetupFriends(false);
			});
		}
	}
}
