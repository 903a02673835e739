public class UIHeroGallerySelect_GridViewData:GridViewData {
	public UIHeroData heroData { get; private set; }
	public SlotIconData slotIconData { get; private set; }

	public UIHeroGallerySelect_GridViewData (UIHeroData heroData) {
		this.heroData = heroData;

		var visibleType = SlotIcon.VisibleType.NORMAL;
		if(!heroData.IsMatchFilter(SortAndFilter.GetSavedFiltering(SortAndFilter.Type.GALLERY))) {
			visibleType = SlotIcon.VisibleType.DIM;
		}
		slotIconData = new SlotIconData(heroData)
			.SetHeroValueType(SortAndFilter.GetHeroIconValueType(SortAndFilter.Type.GALLERY))
			.SetQuestionMark(!heroData.isOwned)
			.SetVisibleType(visibleType);
	}
}
