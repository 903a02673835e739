// What the older game menu's and the story's prefabs hold (prefabs are not written; the player builds them once
// the assets are loaded, as BattlePrefabs does): the menu scroll's buttons sit in its scrolled content, inside the
// part that hides with the menu; a story portrait's container holds the portrait's image.
using UnityEngine;
using UnityEngine.UI;

public static class AccountPrefabs
{
	public static void Build()
	{
		UIMenuScroll scroll = Common.GetResources("Prefabs/UI/MainUI/UIMenuScroll").GetComponent<UIMenuScroll>();
		scroll.scrollContent.SetParent(scroll.content.transform);
		scroll.menuButtonList[0].transform.SetParent(scroll.scrollContent);

		Transform portrait = Common.GetResources("Characters/ProfilePicContainer");
		if (portrait.childCount == 0) new GameObject("image", typeof(RectTransform), typeof(Image)).transform.SetParent(portrait, false);
	}
}
