using UnityEngine;

public class UIHeroUpgrade_GridViewObject : GridViewObject {
	private SlotIcon slotIcon;
	public RectTransform slotIconContainer_RT;

	protected override void Refresh(GridViewData gridViewData) {
		var data = (UIHeroUpgrade_GridViewData)gridViewData;

		if(slotIcon == null) {
			slotIcon = SlotIcon.Load(slotIconContainer_RT);
		}

		var selectedIndexValue = data.GetSelectedIndex(data.heroData.bagID);
		var isSelected = selectedIndexValue >= 0;

		var visibleType = SlotIcon.VisibleType.NORMAL;
		if(!data.heroData.IsMatchFilter(SortAndFilter.GetSavedFiltering(SortAndFilter.Type.HERO_UPGRADE))) {
			visibleType = SlotIcon.VisibleType.DIM;
		}
		if(isSelected || data.IsMaxSelection(data.heroData)) {
			visibleType = SlotIcon.VisibleType.DARK;
		}
		slotIcon.Setup(new SlotIconData(data.heroData, true, true)
			.SetHeroLayoutType(SlotIcon.HeroLayoutType.WITH_VALUE)
			.SetHeroValueType(SortAndFilter.GetHeroIconValueType(SortAndFilter.Type.HERO_UPGRADE))
			.SetSelection(selectedIndexValue + 1)
			.SetVisibleType(visibleType)
			.SetIsAutoLongTapAction(true, false)
		);

		slotIcon.SetOnClick(() => {
			data.onSelected(data.heroData);
		});
	}

	public void OnDestroy() {
		if(slotIcon != null) {
			slotIcon.Unload();
		}
	}
}
