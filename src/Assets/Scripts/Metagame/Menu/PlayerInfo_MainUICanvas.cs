/*
 * Builds the player profile page. Setup fills the name, id, level, title, like count and
 * experience bar from the global player profile. It then rebuilds one asset row for each
 * configured asset type and each battle item type. Before the page shows, the character control is
 * set up with the card number of the first team's first hero, which also serves as the page's NPC
 * ID. The change-name and change-title popups rerun the profile refresh when they complete. On
 * leaving, ShouldDismiss compares the base picked in the character control with the stored one; if
 * they differ, it saves the new base before moving to the requested page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


using DLC;
using API;


public class PlayerInfo_MainUICanvas : MainUINpcCanvas
{
	public UIPlayerInfo_CharacterControl characterControl;

	public Text username_Label;
	public Text uid_Label;
	public Text title_Label;

	public Text level_Label;
	public Text nextExp_Label;
	public Text likeCount_Label;

	public RectTransform expProgress_RT;
	public Image expBar_Image;

	private List<TitleData> titleDataList;

	private List<PlayerInfo_UserAssetRow> userAssetRows = new List<PlayerInfo_UserAssetRow>();
	public RectTransform assetContainer_RT;
	public RectTransform battleAssetContainer_RT;

	public GameObject userAssetRow_Prefab;

	public GameObject changeNamePopupPrefab;
	public GameObject changeTitlePopupPrefab;

	protected override int GetNpcID ()
	{
		// Requires at least one team, and that team must have at least one hero.
		return ServerConnection.GetInstance ().GetTeamList()[0].heroes[0].cardNo;
	}

	protected override List<string> GetNpcDialogues ()
	{
		return new List<string> ();
	}

	public override void OnClickBack ()
	{
		Game.mainUIController.PageShow (MainUIController.MainUIPage.GAME_MENU, true);

		base.OnClickBack ();
	}

	public override MainUITitleBar.Setting SetupTitleBar ()
	{
		return new MainUITitleBar.Setting ("TITLE_PROFILE");
	}

	public override void Setup ()
	{
		RefreshUserInfo ();
		RefreshUserAssets ();

		base.Setup ();
	}

	public override void OnBeforeShow ()
	{
		characterControl.Setup (GetNpcID ());

		base.OnBeforeShow ();
	}

	void RefreshUserInfo ()
	{
		var ud = GlobalData.GetInstance ().playerProfile;

		// Experience still needed for the next level. For example, a next value of 500 and a
		// current value of 320 give 180; a negative result is floored to 0 on the next line.
		float nextExp = (int)ud.nextExp - (int)ud.currentExp;
		nextExp = nextExp < 0 ? 0 : nextExp;

		username_Label.text = ud.username;
		uid_Label.text = ud.userId.ToString ();

		level_Label.text = ud.currentLevel.ToString ();

		title_Label.text = string.IsNullOrEmpty (ud.nickname) ? "--" : ud.nickname;

		likeCount_Label.text = Translate.T ("HUNTER_PLAYERPANE_LIKE", ud.likeCount);

		nextExp_Label.text = nextExp.ToString ();
		// Ratio of current to next-level experience, clamped to 0..1. For example, 320/500 fills
		// 0.64 of the bar.
		expBar_Image.fillAmount = Mathf.Clamp ((int)ud.currentExp / (float)(int)ud.nextExp, 0f, 1f);

		int prevMaxExp = ServerConnection.GetInstance ().UserLevelupPreview (ud.currentLevel);
		int maxExp = ServerConnection.GetInstance ().UserLevelupPreview (ud.currentLevel + 1);

		// The progress block is only shown when the next level's preview threshold is above the
		// current level's.
		expProgress_RT.gameObject.SetActive (maxExp > prevMaxExp);

		// Cached here because the change-title popup is handed this list.
		titleDataList = ServerConnection.GetInstance ().GetTitleList ();
	}

	void RefreshUserAssets ()
	{
		// Old rows are destroyed first so that repeated Setup calls do not stack duplicates. Rows
		// from both containers share this one list.
		if (userAssetRows != null && userAssetRows.Count > 0) {
			foreach (var i in userAssetRows) {
				i.Destroy ();
			}
		}

		userAssetRows = new List<PlayerInfo_UserAssetRow> ();


		foreach (var i in MainUIConfig.GetInstance().userInfoDisplayAssets) {
			// UNKNOWN entries in the config are skipped and never drawn.
			if (i == UserAsset.Type.UNKNOWN) {
				continue;
			}

			AddUserAsset (i);
		}

		foreach (var i in MainUIConfig.GetInstance().userInfoDisplayBattleItems) {
			if (i == UserAsset.Type.UNKNOWN) {
				continue;
			}

			AddBattleAsset (i);
		}
	}

	void AddUserAsset (UserAsset.Type type)
	{
		var row = userAssetRow_Prefab.InstantiateAt<PlayerInfo_UserAssetRow> (assetContainer_RT);
		row.Setup (type);

		userAssetRows.Add (row);
	}

	void AddBattleAsset (UserAsset.Type type)
	{
		var row = userAssetRow_Prefab.InstantiateAt<PlayerInfo_UserAssetRow> (battleAssetContainer_RT);
		row.Setup (type);

		userAssetRows.Add (row);
	}

	public void OnClicked_ChangeName ()
	{
		var changeNamePopup = ((GameObject)Instantiate (changeNamePopupPrefab)).GetComponent<MainUIChangeNamePopup> ();
		changeNamePopup.transform.SetParent (Game.mainUIController.mainContentStagingLayer_RT);
		// Once the popup completes, the labels are refreshed from the updated profile.
		changeNamePopup.SetupAndShow (GlobalData.GetInstance ().playerProfile.username, () => {
			RefreshUserInfo ();
		});
	}

	public void OnClicked_ChangeTitle ()
	{
		var popup = ((GameObject)Instantiate (changeTitlePopupPrefab)).GetComponent<MainUIChangeTitlePopup> ();
		popup.transform.SetParent (Game.mainUIController.mainContentStagingLayer_RT);
		// The chosen title ID is sent through the ChangeNickname request, and the labels refresh
		// only when that request's callback runs.
		popup.SetupAndShow (titleDataList, (int titleID) => {
			new API.User.ChangeNickname (titleID, () => {
				RefreshUserInfo ();
			});
		});
	}

	public override bool ShouldDismiss (MainUIController.MainUIPage nextCanvasId, params object[] parameters)
	{
		// The base is unchanged, so the base class makes the normal dismiss decision.
		if (characterControl.rawBaseData.baseID == characterControl.currentBaseData.baseID) {
			return base.ShouldDismiss (nextCanvasId, parameters);
		}
		else {
			// The base changed, so the page stays (returns false) while the new base is saved. The
			// callback then records it as the stored base and shows the requested page itself with
			// the same parameters.
			new API.User.ChangeBase (characterControl.currentBaseData, () => {
				characterControl.rawBaseData = characterControl.currentBaseData;
				Game.mainUIController.PageShow (nextCanvasId, true, parameters);
			});

			return false;
		}
	}
}
