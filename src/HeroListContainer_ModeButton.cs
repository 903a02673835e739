/*
 * Renders one hero bag mode choice: Setup stores the callback and translates the title, then
 * Refresh colours it gold while the runtime mode matches this button's mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HeroListContainer_ModeButton : iMono
{
	public Text titleLabel;
	public HeroBagMode bagMode;
	public string titleName;

	Action<HeroBagMode> onClicked;

	public static Color selectedColor = Common.Hex2Color ("#EDCC33FF");
	public static Color normalColor = Common.Hex2Color ("#996600FF");

	public void Setup (Action<HeroBagMode> onClicked)
	{
		this.onClicked = onClicked;
		titleLabel.text = Translate.T (titleName);
		Refresh ();
	}

	public void Refresh ()
	{
		titleLabel.color = Game.runtimeData.heroBagMode == bagMode ? selectedColor : normalColor;
	}

	public void OnClicked ()
	{
		// Clicking the already active mode does nothing.
		if (Game.runtimeData.heroBagMode != bagMode) {
			onClicked (bagMode);
		}
	}
}
