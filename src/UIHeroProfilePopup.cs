/*
 * Hosts the full hero profile card and hands its parts to helpers: stats go to an attribute panel,
 * zooming to a zoom controller, story details to a more-info controller, and skills to an optional
 * skill popup. Both SetupAndShow overloads feed _SetupAndShow, which queues hero sprites and
 * favourite equipment assets. The download callback then wires the three helpers and registers the
 * popup. Taps on the card or the back button close the topmost open layer first, and unregister
 * the popup only when no layer is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class UIHeroProfilePopup : MainUIPopUp
{
	public enum Mode
	{
		NORMAL,
		GALLERY
	}

	public UIHeroData heroData {
		get;
		private set;
	}
	
	public Mode mode {
		get;
		private set;
	}
	
	public UIHeroProfilePopup_Attribute attribute;
	
	public UIHeroProfilePopup_ZoomController zoomController;
	
	public UIHeroProfilePopup_MoreInfoController moreInfoController;

	public List<UIEquipmentData> attachedEquipmentDatas;

	public GameObject skillPopupPrefab;
	public RectTransform skillPopup_RT;
	UIHeroProfilePopup_Skill skillPopup;

	public Button mainButton;
	
	public static UIHeroProfilePopup Get ()
	{
		UIHeroProfilePopup heroProfilePopup = InstantiateAtStaging<UIHeroProfilePopup> (MainUIConfig.GetInstance ().mainUIHeroProfilePopup_GO);
		
		return heroProfilePopup;
	}
	
	public void SetupAndShow (UIHeroData heroData, List<UIEquipmentData> attachedEquipmentDatas, Mode mode = Mode.NORMAL, Action onAfterDismiss = null)
	{
		_SetupAndShow (heroData, attachedEquipmentDatas, mode, onAfterDismiss);
	}

	public void SetupAndShow (UIHeroData heroData, Mode mode = Mode.NORMAL, Action onAfterDismiss = null)
	{
		// Without an explicit list, the hero's own equipped items are shown.
		_SetupAndShow (heroData, heroData.equipments, mode, onAfterDismiss);
	}

	void _SetupAndShow (UIHeroData heroData, List<UIEquipmentData> attachedEquipmentDatas, Mode mode, Action onAfterDismiss)
	{
		if (onAfterDismiss != null)
			this.onAfterDismiss += onAfterDismiss;
		
		this.heroData = heroData;
		this.attachedEquipmentDatas = attachedEquipmentDatas;
		this.mode = mode;

		DLC.Controller.AddAsset (heroData.GetAllRelativeSpriteAssets ());

		// Favourite equipment assets are queued now because the more-info panel shows those items.
		List<int> equipIDs = ServerConnection.GetInstance ().GetFavouriteEquipmentByCardID (heroData.cardID);
		foreach (int equipID in equipIDs) {
			DLC.Controller.AddAsset (new DLC.EquipmentAsset (equipID));
		}

		DLC.Controller.StartDownload ((assets) => {
			
			// Helpers get the popup reference before attribute.Refresh, which reads heroData and
			// the equipment list through it. Register comes last.
			attribute.Setup (this);
			zoomController.Setup (this);
			moreInfoController.Setup (this);

			attribute.Refresh ();
			Register ();
		}, DLC.DownloadType.SHORT_DOWNLOAD);
	}

	public void OnClicked_Card ()
	{
		// Priority order is zoom, then more info, then skill popup, and each tap closes one layer.
		// skillPopup uses Unity's overloaded null check, so a destroyed popup counts as closed.
		if (zoomController.isZoomed) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			zoomController.ZoomOut ();
		} else if (moreInfoController.isShow) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
			moreInfoController.OnClicked_StoryButton ();
		} else if (skillPopup != null) {
			skillPopup.OnClicked_Back ();
		} else {
			Unregister ();
		}
	}

	public void ShowSkill (UISkillData skillData)
	{
		// Each call instantiates a new skill popup and keeps only the latest one in skillPopup.
		skillPopup = InstantiateAt<UIHeroProfilePopup_Skill> (skillPopupPrefab, skillPopup_RT, true);
		skillPopup.Setup (skillData);
	}
	
	public void OnClicked_Zoom ()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		zoomController.ZoomIn ();
	}
	
	public void OnClicked_Story ()
	{
		AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
		moreInfoController.OnClicked_StoryButton ();
	}

	public override void OnClicked_BackButton ()
	{
		OnClicked_Card ();
	}
	
	public override void Show (ShowAnimationType showType = ShowAnimationType.POP_UP)
	{
		// The main button stays disabled and isBusy stays set until the pop tween completes, so
		// taps cannot close a half-shown card.
		isBusy = true;
		mainButton.interactable = false;
		
		if (useDefaultSound) {
			AudioController.Play ("Sounds/SFX Master/ogg/UI/General/UI_menu_slide_back");
		}
		
		Tween.Add (gameObject, 0.1f, () => {
			EventSystemManager.AddPopupHold (this, "SHOW");
			alpha = 0f;
			mainContent_T.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
		}, (offset) => {
			alpha = Easing.easeOutCubic (0f, 1f, offset);
			// Scale eases from 1.3 at offset 0 to 1 at offset 1, giving a shrink-into-place pop,
			// while alpha goes from 0 to 1.
			float popOffset = Easing.easeOutCubic (1.3f, 1f, offset);
			mainContent_T.localScale = new Vector3 (popOffset, popOffset, popOffset);
		}, () => {
			EventSystemManager.RemovePopupHold (this, "SHOW");
			mainButton.interactable = true;
			if (onAfterShow != null) {
				onAfterShow.Invoke ();
			}
			isBusy = false;
			
			// Force clear for EventSystem, make sure it is no more first selected or current selected
			if (EventSystem.current != null) {
				EventSystem.current.firstSelectedGameObject = null;
				EventSystem.current.SetSelectedGameObject (null);
			}
		}, EaseType.linear);
	}
	
	public override void Dismiss (DismissAnimationType dismissType = DismissAnimationType.POP_DOWN, bool destroyAutomatically = true)
	{
		// Force destroy all particles inside
		foreach (ParticleSystem particle in gameObject.GetComponentsInChildren <ParticleSystem>()) {
			Destroy (particle.gameObject);
		}

		base.Dismiss (dismissType, destroyAutomatically);
	}
}
