// What the older menu pages' prefabs hold (prefabs are not written; the player builds them as Unity would find them
// in the build): the tk2d buttons that the pages' inspector wires to the page, each sending the page its message
// with the button (targetObject, messageName, buttonTag): the team pages' member slots (the lists' icons are
// MenuPrefabs').
using UnityEngine;

public static class TeamPrefabs
{
	static GameObject builtFor;

	/// <summary>Builds the prefabs, unless the loaded assets already hold them.</summary>
	public static void Build()
	{
		UITeamFormation team = Page<UITeamFormation>();
		if (builtFor == team.gameObject) return;
		builtFor = team.gameObject;
		for (int i = 0; i < team.heroSlotList.Count; i++) Wire(team.heroSlotList[i].button, team, "OnClickHero", i);
		UIFormation members = Page<UIFormation>();
		for (int i = 0; i < members.heroSlotList.Count; i++) Wire(members.heroSlotList[i].button, members, "OnClickHero", i);
	}

	/// <summary>An older page's prefab (MainUIController.OldPage loads it) holding its page class.</summary>
	static T Page<T>() where T : Component
	{
		return Resources.Load<GameObject>("Prefabs/UI/MainUI/" + typeof(T).Name).GetComponent<T>();
	}

	static void Wire(tk2dButton button, Component page, string message, int tag)
	{
		button.targetObject = page.gameObject;
		button.messageName = message;
		button.buttonTag = tag;
	}
}
