/*
 * Shows exchange offers of one category, heroes or equipment, in a list, opens a trade popup for a
 * tapped offer and sends the trade request. A UIExchangeCollection holds the page state (active
 * category, the offer being viewed and the clean-selection flag). It is passed as a page parameter
 * when going to the hero selection page and back, so Setup and OnBeforeShow can restore the
 * category and reopen the popup. Scroll positions are kept per category in a static dictionary, so
 * they outlive each page instance. Switching category or toggling clean selection fades the list
 * out, rebuilds it and fades it back in while input is held.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIExchange_MainUICanvas : MainUINpcCanvas {

	public GameObject listViewObjectPrefab;
	public RectTransform listViewParent_RT;
    public ListView<UIExchangeOption_ListViewData, UIExchangeOption_ListViewObject> listView;

    public GameObject exchangePopup_Prefab;
	public GameObject equipmentConfirm_Popup_Prefab;

	public GameObject cleanSelectionTick;

    UIExchangeCollection currentExchangeCollection;


	public GameObject selectModePanel_GO;
	public Image selectedPanel_Image;
	public CanvasGroup listRectCanvasGroup;

	/// <summary>
	/// Static, so a category's scroll position survives leaving and reopening the page.
	/// </summary>
	private static Dictionary<ExchangeCatagory, float> cachedPosition = new Dictionary<ExchangeCatagory, float>();

	protected override List<string> GetNpcDialogues() {
        return new List<string>() { "NPC_EXCHANGE_DIALOGUE1", "NPC_EXCHANGE_DIALOGUE2", "NPC_EXCHANGE_DIALOGUE3" };
	}

    protected override int GetNpcID () {
		return 363;
    }

    public override int GetLivClassroomGroupID() {
        return 25;
    }

    public override MainUITitleBar.Setting SetupTitleBar() {
        return new MainUITitleBar.Setting(StringDefine.TITLE_EXCHANGE);
    }
    public override void OnClickBack() {
        Game.mainUIController.PageShow(MainUIController.MainUIPage.SHOP_MENU);
	}

    /// <summary>
    /// Page parameter 1; when positive, OnBeforeShow opens the popup for the offer with this id.
    /// </summary>
    private int passInExchangeId = -1;

	public override void Setup () {
		
		ListViewSetting settings = new ListViewSetting(listViewObjectPrefab, listViewParent_RT);
		settings.scrollBarMargin = -15f;
        settings.objectsPadding = 0f;
        settings.SetOverflow(100f, 100f);
		settings.SetOnPositionUpdate((np, fp) => {
			// The category is read when the callback fires, so the position is stored for
			// whichever list is on screen.
			SetCachedPosition(this.currentExchangeCollection.currentCatagory, np);
		});

        this.listView = new ListView<UIExchangeOption_ListViewData, UIExchangeOption_ListViewObject>(this.listViewParent_RT, settings);
        // If this parameter is null, the check below fails and the else branch creates a new
        // collection.
        this.currentExchangeCollection = this.GetParameter<UIExchangeCollection>(0);
        passInExchangeId = this.GetParameter<int>(1);

        // catch up the previous page status
		if (currentExchangeCollection != null && currentExchangeCollection.currentExchangeData != null && !currentExchangeCollection.currentExchangeData.endTime.IsPast()) {
			SwitchMode(currentExchangeCollection.currentCatagory);
		} 
        else {

            this.Refresh();

			// Default category: HERO if it has any offers, else EQUIP, else NONE.
			if(currentExchangeCollection.GetExchangeDataList(ExchangeCatagory.HERO).Count > 0) {
                SwitchMode(ExchangeCatagory.HERO);		
			} else if(currentExchangeCollection.GetExchangeDataList(ExchangeCatagory.EQUIP).Count > 0) {
                SwitchMode(ExchangeCatagory.EQUIP);
			} else {
                SwitchMode(ExchangeCatagory.NONE);
			}
            
        }
		// The switch panel appears only when both categories have offers.
		selectModePanel_GO.SetActive(currentExchangeCollection.GetExchangeDataList(ExchangeCatagory.HERO).Count > 0 
			&& currentExchangeCollection.GetExchangeDataList(ExchangeCatagory.EQUIP).Count >0);

		cleanSelectionTick.SetActive(currentExchangeCollection.isCleanSelection);
		base.Setup();
	}

    private void Refresh() {
        this.currentExchangeCollection = new UIExchangeCollection();
    }

    public void SwitchMode(ExchangeCatagory catagory) {

		this.currentExchangeCollection.currentCatagory = catagory;

		if( catagory == ExchangeCatagory.HERO)
		{
			// The highlight moves to x = -60 for HERO and x = 60 for EQUIP and keeps its y; NONE
			// leaves it where it is.
			this.selectedPanel_Image.rectTransform.anchoredPosition = new Vector2(-60f, this.selectedPanel_Image.rectTransform.anchoredPosition.y);
		}

		if( catagory == ExchangeCatagory.EQUIP)
		{
			this.selectedPanel_Image.rectTransform.anchoredPosition = new Vector2(60f, this.selectedPanel_Image.rectTransform.anchoredPosition.y);
		}
			
		SetupListView(catagory);
    }


	private float GetCachedPosition (ExchangeCatagory catagory) {
		if (cachedPosition.ContainsKey(catagory)) {
			return cachedPosition[catagory];
		}

		// A category with no stored scroll position opens at 1.
		return 1f;
	}

	private void SetCachedPosition (ExchangeCatagory catagory, float position) {
		if (cachedPosition.ContainsKey(catagory)) {
			cachedPosition[catagory] = position;
		} else {
			cachedPosition.Add(catagory, position);
		}
	}

	private void SetupListView(ExchangeCatagory catagory){

		List<UIExchangeOption_ListViewData> datas = new List<UIExchangeOption_ListViewData>();

		foreach (UIExchangeSimpleData data in currentExchangeCollection.GetExchangeDataList(catagory)) {
			datas.Add(new UIExchangeOption_ListViewData(data));
		}

		// Tapping a row opens the popup with the full exchange data for that offer.
		this.listView.Setup(datas.ToArray(), (d, o) => { 
			ShowPopup(d.exchangeSimpleData.GetExchangeData ());
        }, GetCachedPosition(catagory));

	}



    public void OnClicked_Switch() {
        AudioController.Play("Sounds/SFX Master/ogg/UI/General/stage_stage_toggle");

		// Input stays held through both tweens and is released only in the last completion
		// callback.
		EventSystemManager.AddHold(this);
		Tween.Add(this.gameObject,0.26f, offset => {
			this.listRectCanvasGroup.alpha = 1 -offset;
		}, () => {
			// The category changes while the list is fully faded out; NONE has no counterpart, so
			// it stays unchanged.
			if (this.currentExchangeCollection.currentCatagory == ExchangeCatagory.HERO) {
				SwitchMode(ExchangeCatagory.EQUIP);
			} else if (this.currentExchangeCollection.currentCatagory == ExchangeCatagory.EQUIP) {
				SwitchMode(ExchangeCatagory.HERO);
			}
			Tween.Add(this.gameObject,0.2f, offset => {
				this.listRectCanvasGroup.alpha = offset;
			}, () => {
				EventSystemManager.RemoveHold (this);
			}, EaseType.linear);
		}, EaseType.linear);
    }


    // pop up event
    public void ShowPopup(UIExchangeData exchangeData) {

		// Offers that are not available open nothing.
		if (!exchangeData.isAvailable) {
            return;
		}

        // Recorded so OnBeforeShow can reopen this popup after a return from the hero selection
        // page.
        currentExchangeCollection.currentExchangeData = exchangeData;

        UIExchange_PopUp exchangePopup = this.Instantiate<UIExchange_PopUp>(exchangePopup_Prefab);
        exchangePopup.SetupAndShow(exchangeData, OnTrade, OnCheckRequirement);
    }

    private void OnTrade(UIExchangeData exchangeData)
    {
        if (exchangeData != null)
        {
            // The callbacks are, in order: success, hero slots full, and equipment slots full.
            new API.Shop.Exchange(exchangeData, userAssetCollection =>
            {
                MainUIRewardPopup rewardPopup = MainUIConfig.GetInstance().GetRewardPopup();
                rewardPopup.SetupAndShow(userAssetCollection.SetDescription(StringDefine.EXCHANGE_COMPLETE_DESCRIPTION).SetTitle(StringDefine.REWARD_TITLE_MISSION_COMPLETE));
                AudioController.Play("Sounds/SFX Master/ogg/UI/General/main_collect_all_gift");

                // After a trade the collection is rebuilt, and the list is redrawn in the traded
                // offer's category.
                Refresh();
                SwitchMode(exchangeData.catagory);
            }, () =>
            {
                Game.mainUIController.ShowHeroSlotFullPopup(delegate { });
            }, () =>
            {
                Game.mainUIController.ShowEquipSlotFullPopup(delegate { });
            });
        }
    }

	private void OnCheckRequirement(UIExchangeData exchangeData, UIExchangeRequirementData requirement) {

		// An equipment requirement opens a confirmation popup; a hero requirement moves to the
		// hero selection page with the card id, required count, available heroes and current
		// picks.
		if (requirement.userAsset.type ==  UserAsset.Type.EQUIP) {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

			var exchangePopup = this.Instantiate<UIExchange_PopUp_EquipmentConfirm> (equipmentConfirm_Popup_Prefab);
			exchangePopup.SetupAndShow(requirement);

		} else if (requirement.userAsset.type ==  UserAsset.Type.HERO) {
            AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");
            MainUIPopUpController.Unregister();

			// Bag ids of the heroes already chosen, so the selection page starts with them ticked.
			var selectedBagIds = new List<int> ();
			foreach (var heroData in requirement.selectedHeroes) {
				selectedBagIds.Add ((heroData.bagID));
			}

			// Both callbacks return to EXCHANGE with currentExchangeCollection, which Setup reads
			// as parameter 0 to restore state; confirm first stores the returned ids on the
			// current offer.
			var data = new UIHeroBagSelectSpecify_MainUICanvas.Data (requirement.userAsset.hero.cardID, (int)requirement.requiredQuantity, requirement.availableHeroes, selectedBagIds, () => {
                // cancel button
                Game.mainUIController.PageShow(MainUIController.MainUIPage.EXCHANGE, true, currentExchangeCollection);
            }, returnIds => {
				// confirm button
				currentExchangeCollection.currentExchangeData.UpdateHeroSelection(requirement.userAsset.hero.cardID, returnIds);
                Game.mainUIController.PageShow(MainUIController.MainUIPage.EXCHANGE, true, currentExchangeCollection);
			});
			Game.mainUIController.PageShow (MainUIController.MainUIPage.HEROBAG_SELECT_SPECIFY, true, data);
		}
	}

	public override void OnBeforeShow() {

		// The offer viewed before leaving is reopened if it has not expired; otherwise a passed-in
		// id is looked up in the collection's full list.
		if (this.currentExchangeCollection.currentExchangeData != null && !this.currentExchangeCollection.currentExchangeData.endTime.IsPast()) {
			ShowPopup(this.currentExchangeCollection.currentExchangeData);

		} else if (passInExchangeId > 0) {

            var exchangeSimpleData = currentExchangeCollection.GetExchangeDataList().Find(x => x.exchangeID == this.passInExchangeId);
            if (exchangeSimpleData != null) {
                ShowPopup(exchangeSimpleData.GetExchangeData());
            }
		}
		base.OnBeforeShow();
	}

	public void OnClicked_CleanSelection() {

        AudioController.Play("Sounds/SFX Master/ogg/UI/General/UI_general_select_button");

		EventSystemManager.AddHold(this);

		// The flag is flipped and the collection's own Refresh runs before the faded list is
		// rebuilt.
		this.currentExchangeCollection.isCleanSelection = !this.currentExchangeCollection.isCleanSelection;
		this.currentExchangeCollection.Refresh();
        cleanSelectionTick.SetActive(this.currentExchangeCollection.isCleanSelection);

		Tween.Add(this.gameObject,0.26f, offset => {
			this.listRectCanvasGroup.alpha = 1 -offset;
		}, () => {

			// The list is rebuilt while fully transparent, then faded back in.
			SetupListView(this.currentExchangeCollection.currentCatagory);

			Tween.Add(this.gameObject,0.2f, offset => {
				this.listRectCanvasGroup.alpha = offset;
			}, () => {
				EventSystemManager.RemoveHold (this);
			}, EaseType.linear);
		}, EaseType.linear);

	}


}
