/*
 * Shows a compact hero popup with stats, two passive skill icons and a coin, with a favourite
 * toggle in inventory mode. SetupAndShow builds the child widgets once and queues the hero's
 * sprite assets for download. Only the download callback fills the labels, builds the buttons and
 * registers the popup. The favourite button flips a flag on the hero data and rebuilds the buttons
 * in place.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIHeroPopup : MainUIPopUp
{

	public enum Mode
	{
		NORMAL,
		INVENTORY,
	}
	
	public Text   name_Label;
	
	public Text   attrLevel_Label;
	public Text   attrTeamCost_Label;
	public Text   attrHP_Label;
	public Text   attrATK_Label;
	public Text   attrDEF_Label;
	public Text   attrRCV_Label;
	
	public RectTransform   skillIconContainer1_RT;
	public RectTransform   skillIconContainer2_RT;
	SkillIcon   skillIcon1;
	SkillIcon   skillIcon2;

	public Image  fav_Image;

	UIHeroData  heroData;

	UIHeroCoin  heroCoin;
	public RectTransform heroCoinContainer_RT;

	Mode mode;

	bool isCharacterAnimating;
	
	public static UIHeroPopup Get ()
	{
		UIHeroPopup heroPopup = GameObject.Instantiate (MainUIConfig.GetInstance ().mainUIHeroPopup_GO).GetComponent<UIHeroPopup> ();
		heroPopup.transform.SetParent (Game.mainUIController.mainContentStagingLayer_RT);
		heroPopup.transform.localPosition = Vector3.zero;
		
		return heroPopup;
	}
	
	public void SetupAndShow (UIHeroData heroData, Mode mode = Mode.NORMAL, Action onAfterDismiss = null)
	{
		// Each call adds handlers rather than replacing them, so every call also adds another
		// asset unload on dismiss.
		if (onAfterDismiss != null)
			this.onAfterDismiss += onAfterDismiss;
		
		// Force release the textures when dismiss
		this.onAfterDismiss += () => Resources.UnloadUnusedAssets ();
		
		this.heroData = heroData;
		this.mode = mode;

		// Icons and coin are created once per popup instance, and later calls reuse them.
		if (skillIcon1 == null) {
			skillIcon1 = SkillIcon.Load (skillIconContainer1_RT);
		}
		if (skillIcon2 == null) {
			skillIcon2 = SkillIcon.Load (skillIconContainer2_RT);
		}

		if (heroCoin == null) {
			heroCoin = UIHeroCoin.CreateAt (heroCoinContainer_RT);
		}
		
		DLC.Controller.AddAsset (heroData.GetAllRelativeSpriteAssets ());
		// Filling and registering happen only in this callback, after the queued assets are ready.
		DLC.Controller.StartDownload ((assets) => {
			Refresh ();
			RefreshFav ();
			Register ();
		}, DLC.DownloadType.SHORT_DOWNLOAD);
	}
	
	public void Refresh ()
	{
		name_Label.text = heroData.name;
		
		attrLevel_Label.text = heroData.level.ToNumberString ();
		attrTeamCost_Label.text = heroData.cost.ToNumberString ();
		attrHP_Label.text = heroData.modHp.ToNumberString ();
		attrATK_Label.text = heroData.modAtk.ToNumberString ();
		attrDEF_Label.text = heroData.modDef.ToNumberString ();
		attrRCV_Label.text = heroData.modRcv.ToNumberString ();

		UISkillData skillData1 = heroData.GetOrderedPassiveSkill (0);
		UISkillData skillData2 = heroData.GetOrderedPassiveSkill (1);

		skillIcon1.Setup (skillData1);
		skillIcon2.Setup (skillData2);

		// Click handlers are attached only to slots that have a skill, but Setup still receives
		// null for an empty slot.
		if (skillData1 != null) {
			skillIcon1.SetOnClick (() => {
				UISkillPopup.Get ().SetupAndShow (skillData1);
			});
		}

		if (skillData2 != null) {
			skillIcon2.SetOnClick (() => {
				UISkillPopup.Get ().SetupAndShow (skillData2);
			});
		}

		heroCoin.Setup (heroData, true);
	}

	void RefreshFav ()
	{
		var backButton = new MainUIGeneralPopup_ButtonData ("BACK"
			, () => {
				MainUIPopUpController.ShowLastPopup ();
			}
			, true)
			.SetBackAction (true)
			.SetButtonStyle (MainUIGeneralPopup_ButtonData.Style.DARK);
		
		// NORMAL shows only the back button and hides the favourite mark. INVENTORY adds a button
		// whose label follows the current favourite state.
		switch (mode) {
			case Mode.NORMAL:
			fav_Image.gameObject.SetActive (false);
			SetupButton (backButton, null);
			break;
			case Mode.INVENTORY: {
				fav_Image.gameObject.SetActive (heroData.isFavourite);

				var favButton = new MainUIGeneralPopup_ButtonData (heroData.isFavourite ? "CANCEL_FAV" : "ADD_FAV"
				                                                   , () => {
					AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
					// Toggles the pending flag, then calls RefreshFav to rebuild both buttons.
					heroData.isModifiedFavourited = ! heroData.isModifiedFavourited;
				
					RefreshFav ();
				}
				, true)
					.SetDelayClick (false);

				SetupButton (backButton, favButton);
				break;
			}
		}
	}
}
