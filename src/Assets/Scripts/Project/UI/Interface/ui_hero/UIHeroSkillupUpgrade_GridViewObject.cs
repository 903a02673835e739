/*
 * Draws one skill-up hero cell. The slot icon is loaded on the first refresh, and the cell is
 * styled from the selection state and the saved skill-up filter. Tapping reports the hero through
 * the entry's onSelected callback.
 */
using UnityEngine;

public class UIHeroSkillupUpgrade_GridViewObject:GridViewObject {
	private SlotIcon slotIcon;
	public RectTransform slotIconContainer_RT;

	protected override void Refresh (GridViewData gridViewData) {
		var data = (UIHeroSkillupUpgrade_GridViewData)gridViewData;

		if(slotIcon == null) {
			slotIcon = SlotIcon.Load(slotIconContainer_RT);
		}

		// A cell counts as selected when its bag ID equals the one returned by the getter, so at
		// most one cell per bag ID is marked.
		var isSelected = data.GetSelectedBagID() == data.heroData.bagID;

		var heroValueType = SortAndFilter.GetHeroIconValueType(SortAndFilter.Type.HERO_UPGRADE);
		var visibleType = SlotIcon.VisibleType.NORMAL;
		// Heroes that do not match the saved filter stay visible but dimmed. Selection then
		// overrides this with DARK.
		if(!data.heroData.IsMatchFilter(SortAndFilter.GetSavedFiltering(SortAndFilter.Type.HERO_SKILLUP))) {
			visibleType = SlotIcon.VisibleType.DIM;
		}
		if(isSelected) {
			visibleType = SlotIcon.VisibleType.DARK;
		}

		slotIcon.Setup(new SlotIconData(data.heroData, true, true)
			.SetIsAutoLongTapAction(true, false)
			.SetHeroLayoutType(SlotIcon.HeroLayoutType.WITH_VALUE)
			.SetHeroValueType(heroValueType)
			.SetVisibleType(visibleType)
			.SetSelection(isSelected ? 1 : -1)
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
