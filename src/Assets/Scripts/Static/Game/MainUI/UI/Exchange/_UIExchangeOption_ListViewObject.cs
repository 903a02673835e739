/*
 * Draws one exchange offer row: the reward icon, required-item icons, title, quantity, stock
 * counter and a countdown to the offer's end. The row has a normal and a highlighted layout with
 * the same fields, and the private properties pick one from data.isHighlighted, so they work only
 * after Refresh has set data. Refresh removes old timers and unloads old slot icons before making
 * new ones, so it can run again on the same row; OnDestroy unloads whatever icons remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIExchangeOption_ListViewObject : ListViewObject {


    [System.Serializable]
    public class Layout{
        public GameObject panel_GO;
		public Text title_Label;
		public Text timer_Label;
        public Text quantity_Label;
        public Text tradeCounter_Label;
        public RectTransform targetSlotIconContainer_RT;
		public RectTransform requirementSlotIconsContainer_RT;
        public GameObject mask;
        public Button button;

	}


	public Layout normalLayout;
	public Layout highLightedLayout;


	UIExchangeOption_ListViewData data;


    private List<SlotIcon> slotIcons = new List<SlotIcon>();

    /// <summary>
    /// Reads data, so it must not be used before Refresh assigns it.
    /// </summary>
    private Layout currentLayout { get {
            if (data.isHighlighted) {
                return highLightedLayout;
            } else {
                return normalLayout;
            }
        }
    }

    private GameObject panel_GO { get { return currentLayout.panel_GO; } }
    private Text title_Label { get { return currentLayout.title_Label; } }
    private Text timer_Label { get { return currentLayout.timer_Label; } }
    private Text quantity_Label { get { return currentLayout.quantity_Label; } }
    private Text tradeCounter_Label { get { return currentLayout.tradeCounter_Label; } }
    private RectTransform targetSlotIconContainer_RT { get { return currentLayout.targetSlotIconContainer_RT; } }
    private RectTransform requirementSlotIconsContainer_RT { get { return currentLayout.requirementSlotIconsContainer_RT; } }

    private GameObject mask { get { return currentLayout.mask; } }
    private Button button { get { return currentLayout.button; } }

	protected override void Refresh(ListViewData listViewData) {
		
        this.data = (UIExchangeOption_ListViewData) listViewData;

        // Only the layout that matches the highlight flag is visible.
        normalLayout.panel_GO.SetActive(!data.isHighlighted);
        highLightedLayout.panel_GO.SetActive(data.isHighlighted);

        title_Label.text = data.titleText;
        quantity_Label.text = data.quantityText;
        tradeCounter_Label.text = data.tradeCounterText;
        tradeCounter_Label.gameObject.SetActive(data.isShowStock);

        // Longer quantity text is drawn smaller: Lerp clamps t to 0..1, so 4 characters give t 0.4
        // and scale 0.37 - 0.12 * 0.4 = 0.322, and 10 or more give 0.25.
        float horizontalScale = Mathf.Lerp(0.37f, 0.25f, data.quantityText.Length / 10f);
        quantity_Label.transform.localScale = new Vector3(horizontalScale, horizontalScale, horizontalScale);
		// Timer
		TimerComponent.RemoveAll(this.gameObject);
		TimerComponent.Add(this.gameObject, this.data.exchangeSimpleData.endTime, TimerController.TimeStringType.CHINESE, timeLabel => {
			// End times more than a year away show the unlimited text instead of a countdown.
			if(this.data.exchangeSimpleData.endTime.IsOverYear()) {
				timer_Label.text = StringDefine.TIME_UNLIMITED;
			} else {
				timer_Label.text = timeLabel;
			}

			// The button state is checked again on every tick and when the timer ends, so it
			// follows canExchange as time passes.
			UpdateStatus();

		}, () => {

			UpdateStatus();

		});

        // Slots list
        if (this.slotIcons != null) {
            // Icons from the previous Refresh are unloaded before new ones load.
            SlotIconExtensionMethods.UnloadAll(this.slotIcons);
        }
        this.slotIcons = new List<SlotIcon>();

        SlotIcon targetSlot = SlotIcon.Load(targetSlotIconContainer_RT);
        // The reward icon is added first, then one icon for each requirement.
        targetSlot.Setup(new SlotIconData(this.data.exchangeSimpleData.userAsset).SetIsAutoLongTapAction(true).SetHeroLayoutType(SlotIcon.HeroLayoutType.WITH_STAR_1).SetShadow(true));
        this.slotIcons.Add(targetSlot);

        var requirementList = this.data.exchangeSimpleData.requirementUserAssets;
		foreach (UserAsset data in requirementList) {
            var slotIconData = new SlotIconData(data)
                .SetEquipmentLayoutType(SlotIcon.EquipmentLayoutType.STANDARD)
                .SetHeroLayoutType(SlotIcon.HeroLayoutType.WITH_STAR_1);
            this.slotIcons.Add(SlotIcon.Load(this.requirementSlotIconsContainer_RT).Setup(slotIconData));
		}

        // Mask
        mask.SetActive(!this.data.exchangeSimpleData.isReachRequirement || !this.data.exchangeSimpleData.isAvailable);

        // Status
        this.UpdateStatus();
	}

    private void UpdateStatus()
    {
        // Only the active layout's button is updated.
        button.interactable = data.canExchange;
    }

    public void OnDestroy() {
        // Icons still loaded are released when the row is destroyed.
        if (this.slotIcons != null) {
            SlotIconExtensionMethods.UnloadAll(this.slotIcons);
        }
    }
}
