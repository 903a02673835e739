/*
 * Draws one cell of the hero gallery grid. The slot icon is loaded into its container on the first
 * refresh and reused on later refreshes, then unloaded when the cell is destroyed.
 */
using UnityEngine;

public class UIHeroGallerySelect_GridViewObject:GridViewObject {
	private SlotIcon slotIcon;
	public RectTransform slotIconContainer_RT;

	protected override void Refresh (GridViewData gridViewData) {
		var data = (UIHeroGallerySelect_GridViewData)gridViewData;

		if(slotIcon == null) {
			slotIcon = SlotIcon.Load(slotIconContainer_RT);
		}

		slotIcon.Setup(data.slotIconData);

		// Only owned heroes get tap and long-tap handlers, and both open the same gallery-mode
		// profile popup.
		if(data.heroData.isOwned) {
			slotIcon.SetOnLongTap(() => {
				UIHeroProfilePopup.Get().SetupAndShow(data.heroData, UIHeroProfilePopup.Mode.GALLERY, null);
			});
			slotIcon.SetOnClick(() => {
				UIHeroProfilePopup.Get().SetupAndShow(data.heroData, UIHeroProfilePopup.Mode.GALLERY, null);
			});
		}
	}

	public void OnDestroy() {
		if(slotIcon != null) {
			slotIcon.Unload();
		}
	}
}
