// What the menu's page prefabs hold that the code does not set (prefabs are not written; the player builds them
// once a scene is loaded, as Unity would find them in the build): the elements of their arrays, and for the older
// pages' lists the hierarchy under each list's content and the tk2d buttons of its icons, which tell the list of
// each touch.
using System.Collections.Generic;
using UnityEngine;

public static class MenuPrefabs
{
	static GameObject builtFor;

	/// <summary>How many elements the older pages' prefabs give a serialized array or List ("Class.field"), where the code needs them.</summary>
	static readonly Dictionary<string, int> Arrays = new Dictionary<string, int>
	{
		["UIHero.iconList"] = 8, // the hero page's menu icons
		["UIMenuScroll.menuButtonList"] = 1, // the menu scroll's button, copied for each
		["UIHeroFav.passiveSkillBg"] = 2, // two passive skills
		["UIHeroFav.passiveSkillIcon"] = 2,
		["UIHeroProfile.passiveSkillIconList"] = 4, // two passive skills, two equipment skills
		["UIHeroProfile.passiveSkillIconBgList"] = 4,
		["UIHeroProfile.eqSlotList"] = 2,
		["UIHeroProfile.evoBallBall"] = 5, // the evolution's materials
		["UIHeroProfile.rareSprite"] = 4,
		["UIHeroProfile.starList"] = 6,
		["UIHeroLevelUp.selectedHeroSlotList"] = 5, // the heroes fed
		["UIHeroConfirm.heroSlotList"] = 1, // copied for each hero
		["UIHeroConfirm.slotBg"] = 2, // the first and the second row
		["UIHeroLevelUpPage.content"] = 2,
		["UIHeroLevelUpPage.successList"] = 3, // the result's success type
		["UIHeroLevelUpPage.nameLabel"] = 2,
		["UIHeroLevelUpPage.hpLabel"] = 2, // the value and the gain
		["UIHeroLevelUpPage.atkLabel"] = 2,
		["UIHeroLevelUpPage.defLabel"] = 2,
		["UIHeroLevelUpPage.rcvLabel"] = 2,
		["UIHeroLevelUpPage.boostLabel"] = 3, // the value, the max and the gain
		["UIHeroLevelUpPage.skillLabel"] = 2,
		["UIHeroLevelUpPage.heroSlotList"] = 5,
		["UIEvolution.fromPassiveBg"] = 2,
		["UIEvolution.fromPassiveIcon"] = 2,
		["UIEvolution.toPassiveBg"] = 2,
		["UIEvolution.toPassiveIcon"] = 2,
		["UIEvolution.needHeroSlotList"] = 5, // the materials
		["UISortingPopup.filterButtonList"] = 14, // 5 elements, 6 races, 3 attack types
		["UISortingPopup.orderButtonList"] = 1, // copied for each order
		["SlotIconHeroControl.avatarImages"] = 1, // the hero icon of the current lists' slot
		["SlotIconHeroControl.panels"] = 4, // its panel of each rarity
		["UIHeroProfilePopup_Attribute.starImages"] = 6, // the rarity's stars
		["UIHeroProfilePopup_Attribute.breakThroughImages"] = 5, // the breaks
		["UIHeroProfilePopup_Attribute.skillIconContainer_RTs"] = 4, // two passive skills, two equipment skills
		["UIHeroProfilePopup_Attribute.equipmentContainer_RTs"] = 2,
		["UIHeroProfilePopup_MoreInfo.boost_Labels"] = 4, // HP, ATK, DEF, RCV
		["UIHeroProfilePopup_MoreInfo.owned_Labels"] = 4, // the favourite equipment
		["UIHeroProfilePopup_MoreInfo.equipmentContainer_RTs"] = 4,
		["UIHeroProfilePopup_MoreInfo.sections"] = 5,
	};

	public static int ArrayLength(string field)
	{
		return Arrays.TryGetValue(field, out int length) ? length : 0;
	}

	/// <summary>Builds the prefabs, unless the loaded assets already hold them.</summary>
	public static void Build()
	{
		GameObject heroList = Resources.Load<GameObject>("Prefabs/UI/MainUI/UIHeroScrollView");
		if (builtFor == heroList) return;
		builtFor = heroList;
		BuildScroll(heroList.GetComponent<UIHeroScrollView>(), heroList.GetComponent<UIHeroScrollView>().icon.GetComponent<HeroSlot>().button);
		UIMenuScroll menu = Resources.Load<GameObject>("Prefabs/UI/MainUI/UIMenuScroll").GetComponent<UIMenuScroll>();
		menu.scrollContent.SetParent(menu.content.transform);
		menu.menuButtonList[0].transform.SetParent(menu.scrollContent);
		// a current list's viewport: the list area of the screen (640 x 1136), some six rows of icons
		MainUIConfig.GetInstance().verticalScrollCore_GO.GetComponent<VerticalScrollCore>().maskRectT.sizeDelta = new Vector2(640, 800);
	}

	/// <summary>
	/// A list: its icons in its scrolled content, under the content it shows and hides; each icon's button, on the icon
	/// itself, tells it of a touch.
	/// </summary>
	static void BuildScroll(UIScrollView scroll, tk2dButton iconButton)
	{
		scroll.scrollContent.SetParent(scroll.content.transform);
		scroll.icon.SetParent(scroll.scrollContent);
		iconButton.transform.SetParent(scroll.icon);
		iconButton.targetObject = scroll.gameObject;
		iconButton.messageName = "OnTouchIcon";
	}
}
