/*
 * Grid entry for skill-up selection. It holds one hero, a getter for the single currently selected
 * bag ID, and the callback to run when the cell is tapped.
 */
using System;

public class UIHeroSkillupUpgrade_GridViewData:GridViewData {
	public UIHeroSkillupUpgrade_GridViewData (UISkillUpHeroData heroData, Func<int> GetSelectedBagID, Action<UISkillUpHeroData> onSelected) {
		this.heroData = heroData;
		this.GetSelectedBagID = GetSelectedBagID;
		this.onSelected = onSelected;
	}

	public UISkillUpHeroData heroData { get; private set; }
	public Action<UISkillUpHeroData> onSelected { get; private set; }
	public Func<int> GetSelectedBagID { get; private set; }
}
