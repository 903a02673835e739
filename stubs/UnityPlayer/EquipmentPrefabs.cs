// What the older equipment pages' prefabs hold that the code does not set (prefabs are not written; the player builds
// them once the main scene is loaded, as BattlePrefabs does): the equipment list (UIEQScrollView) has its icons in its
// scrolled content, under the content it shows and hides, and each icon's button, a child of the icon (the list finds
// the slot as the button's parent), tells the list of each touch (OnTouchIcon): a tap calls the page back, a long
// touch opens the equipment's popup.
using UnityEngine;

public static class EquipmentPrefabs
{
	static GameObject builtFor;

	/// <summary>Builds the prefabs, unless the loaded assets already hold them.</summary>
	public static void Build()
	{
		GameObject equipList = Resources.Load<GameObject>("Prefabs/UI/MainUI/UIEQScrollView");
		if (builtFor == equipList) return;
		builtFor = equipList;
		UIEQScrollView scroll = equipList.GetComponent<UIEQScrollView>();
		scroll.scrollContent.SetParent(scroll.content.transform);
		scroll.icon.SetParent(scroll.scrollContent);
		tk2dButton iconButton = scroll.icon.GetComponent<EQSlot>().button;
		iconButton.transform.SetParent(scroll.icon);
		iconButton.targetObject = scroll.gameObject;
		iconButton.messageName = "OnTouchIcon";
	}
}
