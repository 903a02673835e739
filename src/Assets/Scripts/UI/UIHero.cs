/*
 * Builds and shows the hero menu. Awake creates entries that pair an icon and a title with a click
 * handler. Show hands the entries to the controller's menu scroll, and Hide removes the scroll.
 * Each handler switches to its page, and some call the tutorial hook first.
 */
using System.Collections.Generic;


public class UIHero : MainUI
{
	public List<UnityEngine.Sprite> iconList;

	private List<UIMenuScroll.MenuButtonData> menuButtonData;
	
	protected override void Awake()
	{
		base.Awake();

		titleString = StringDefine.TITLE_HERO;

		menuButtonData = new List<UIMenuScroll.MenuButtonData>();
		// iconList must hold at least eight sprites. Entries are added in a different order from
		// the sprite indexes: equip fuse uses 5, sell equip 6, hero bag 7 and equip bag 4.
		menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[0], StringDefine.TITLE_TEAM_FROMATION, OnClickTeamFormation));
		menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[1], StringDefine.TITLE_LEVEL_UP, OnClickLevelUp ));
		menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[2], StringDefine.TITLE_EVO, OnClickEvolve ));
		menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[3], StringDefine.TITLE_SELL_HERO, OnClickSellHero ));
		menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[5], StringDefine.TITLE_EQUIP_FUSE, OnClickFuseEq ));
		menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[6], StringDefine.TITLE_SELL_EQUIP, OnClickSellEquip ));
		menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[7], StringDefine.TITLE_HERO_BAG, OnClickInventoryHero ));
		menuButtonData.Add(new UIMenuScroll.MenuButtonData(iconList[4], StringDefine.TITLE_EQUIP_BAG, OnClickInventoryEQ ));
	}
	
	public override void Show()
	{
		base.Show();
		uIController.showMenuScroll(menuButtonData);
		uIController.playTutorial();
	}
	
	public override void Hide()
	{
		// The menu scroll is hidden before the base Hide runs.
		uIController.hideMenuScroll();
		base.Hide();
	}
	
	public override void onClickBack()
	{
		uIController.PageShow(MainUIController.MainUIPage.MAIN);
	}

	public void OnClickTeamFormation()
	{
		// Only team formation, level up and equip fuse call playTutorial before switching pages;
		// the other handlers just call PageShow.
		uIController.playTutorial();

		// The formation page is set up with null and -1 before it is shown.
		uIController.uITeamFormation.setup(null, -1);
		uIController.PageShow(MainUIController.MainUIPage.TEAMFORMATION);
	}

	public void OnClickLevelUp()
	{
		uIController.playTutorial();
		uIController.PageShow(MainUIController.MainUIPage.HEROLEVELUPSELECT);
	}

	public void OnClickEvolve()
	{
		uIController.PageShow(MainUIController.MainUIPage.EVOLUTIONSELECT);
	}

	public void OnClickInventoryEQ()
	{
		uIController.PageShow(MainUIController.MainUIPage.INVENTORYEQ);
	}

	public void OnClickInventoryHero()
	{
		uIController.PageShow(MainUIController.MainUIPage.INVENTORYHERO);
	}

	public void OnClickSellHero()
	{
		uIController.PageShow(MainUIController.MainUIPage.SELLHERO);
	}

	public void OnClickSellEquip()
	{
		uIController.PageShow(MainUIController.MainUIPage.SELLEQUIP);
	}

	public void OnClickFuseEq()
	{
		uIController.playTutorial();

		uIController.PageShow(MainUIController.MainUIPage.FUSEEQUIP);
	}
}
