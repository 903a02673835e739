// What the story's prefabs hold (prefabs are not written; the player builds them once the assets are loaded, as
// BattlePrefabs does): a story portrait's container holds the portrait's image. (The older game menu's scroll is
// MenuPrefabs'.)
using UnityEngine;
using UnityEngine.UI;

public static class AccountPrefabs
{
	public static void Build()
	{
		Transform portrait = Common.GetResources("Characters/ProfilePicContainer");
		if (portrait.childCount == 0) new GameObject("image", typeof(RectTransform), typeof(Image)).transform.SetParent(portrait, false);
	}
}
