// What the older game menu's prefab holds (prefabs are not written; the player builds it once the assets are
// loaded, as BattlePrefabs does): the menu scroll's buttons sit in its scrolled content, inside the part that
// hides with the menu.
using UnityEngine;

public static class AccountPrefabs
{
	public static void Build()
	{
		UIMenuScroll scroll = Common.GetResources("Prefabs/UI/MainUI/UIMenuScroll").GetComponent<UIMenuScroll>();
		scroll.scrollContent.SetParent(scroll.content.transform);
		scroll.menuButtonList[0].transform.SetParent(scroll.scrollContent);
	}
}
