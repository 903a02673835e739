/*
 * Shows every card in the database as a gallery grid, sorted and filtered with the settings saved
 * for the gallery type. Setup takes the card table list and wires the hero list container so that
 * sort or filter changes call RefreshUI again. It then creates the grid and does the first
 * refresh. RefreshUI rebuilds one grid entry per hero and updates the total and owned counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIHeroGallerySelect_MainUICanvas:MainUICanvas {
	public GameObject gridViewObjectPrefab;
	public GridView<UIHeroGallerySelect_GridViewData, UIHeroGallerySelect_GridViewObject> gridView;
	public RectTransform heroListContainer_RT;
	private HeroListContainer heroListContainer;

	private List<UIHeroData> galleryHeroes = new List<UIHeroData>();

	public override MainUITitleBar.Setting SetupTitleBar () {
		return new MainUITitleBar.Setting(StringDefine.TITLE_HERO_GALLERY);
	}

	public override void Setup () {
		galleryHeroes = Game.runtimeData.db.cardTable.dataList;

		heroListContainer = HeroListContainer.Get(heroListContainer_RT);
		heroListContainer.Setup(SortAndFilter.Type.GALLERY, () => {
			this.RefreshUI();
		});

		gridView = new GridView<UIHeroGallerySelect_GridViewData, UIHeroGallerySelect_GridViewObject>(GridViewPreset.GetPreset(GridViewPreset.Type.HERO_BASIC, gridViewObjectPrefab, heroListContainer.container));

		// This must come after the grid view is created, because RefreshUI calls gridView.Setup.
		RefreshUI();

		base.Setup();
	}

	private void RefreshUI () {
		// The sorted and filtered result replaces galleryHeroes, so the next refresh starts from
		// this list rather than from the card table.
		galleryHeroes = SortAndFilter.GetSortedHeroes(galleryHeroes, SortAndFilter.GetSavedOrdering(SortAndFilter.Type.GALLERY), SortAndFilter.GetSavedFiltering(SortAndFilter.Type.GALLERY));

		var gridViewDatas = new List<UIHeroGallerySelect_GridViewData>();
		foreach(var heroData in galleryHeroes) {
			gridViewDatas.Add(new UIHeroGallerySelect_GridViewData(heroData));
		}
		gridView.Setup(gridViewDatas.ToArray(), storedScrollPosition);
		// The container receives the total count and the owned count; for example, 40 heroes of
		// which 12 are owned gives SetCount(40, 12).
		heroListContainer.SetCount(galleryHeroes.Count, galleryHeroes.FindAll(x => {return x.isOwned;}).Count);
	}


	public override void OnClickBack () {
		Game.mainUIController.PageShow(MainUIController.MainUIPage.GAME_MENU, true);
	}
}
