using System;

public class UIHeroUpgrade_GridViewData : GridViewData {
	public UIHeroData heroData { get; private set; }

	public UIHeroUpgrade_GridViewData(UIHeroData heroData, Func<int, int> GetSelectedIndex, Func<UIHeroData, bool> IsMaxSelection, Action<UIHeroData> onSelected) {
		this.heroData = heroData;
		this.GetSelectedIndex = GetSelectedIndex;
		this.IsMaxSelection = IsMaxSelection;
		this.onSelected = onSelected;
	}

	public Action<UIHeroData> onSelected { get; private set; }
	public Func<int, int> GetSelectedIndex { get; private set; }
	public Func<UIHeroData, bool> IsMaxSelection { get; private set; }
}
