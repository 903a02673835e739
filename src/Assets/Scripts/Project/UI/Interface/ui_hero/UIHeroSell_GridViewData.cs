/*
 * Grid entry for the sell screen. It holds one hero and three delegates supplied by the sell
 * canvas: one for the hero's position in the current selection, one reporting whether the sell
 * limit is reached, and one that toggles the hero's selection.
 */
using System;

public class UIHeroSell_GridViewData:GridViewData {
	public UIHeroData heroData { get; private set; }

	public UIHeroSell_GridViewData (UIHeroData heroData, Func<int, int> GetSelectedIndex, Func<bool> IsMaxSelection, Action<UIHeroData> onSelected) {
		this.heroData = heroData;
		this.onSelected = onSelected;
		this.GetSelectedIndex = GetSelectedIndex;
		this.IsMaxSelection = IsMaxSelection;
	}

	public Action<UIHeroData> onSelected { get; private set; }
	public Func<int, int> GetSelectedIndex { get; private set; }
	public Func<bool> IsMaxSelection { get; private set; }
}
