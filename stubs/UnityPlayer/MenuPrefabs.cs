// What the older menu pages' prefabs wire in their inspector (prefabs are not written; the player builds them once
// the assets are loaded, as BattlePrefabs does): a friend list slot's touch button sends its touches to its scroll
// view (OnTouchSlot), which opens the friend's popup on a tap; the prefab names that button friendButton.
public static class MenuPrefabs
{
	public static void Build()
	{
		UIFriendScrollView friends = Common.GetResources("Prefabs/UI/MainUI/UIFriendScrollView").GetComponent<UIFriendScrollView>();
		tk2dButton touch = friends.icon.GetComponent<FriendSlot>().button;
		touch.targetObject = friends.gameObject;
		touch.messageName = "OnTouchSlot";
		touch.name = "friendButton";
	}
}
