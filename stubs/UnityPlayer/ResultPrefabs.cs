// What the battle result page's prefabs hold (prefabs are not written; the player builds them once the assets are
// loaded, as BattlePrefabs does): the loot popup's panels, each a prefab named after its class: the coins,
// experience and loot, the objectives with their ticks, the missions cleared; the hunting popup's: the hunt's transcript
// (points, kills, deaths, damage), the coins, experience and loot.
using UnityEngine;

public static class ResultPrefabs
{
	public static void Build()
	{
		var page = (UIBattleResult_MainUICanvas)Resources.Load<MainUICanvas>("MainUI/Canvases/UIBattleResult_MainUICanvas");
		page.lootPopup_Prefab.GetComponent<UIBattleResult_Loot_Popup>().componentPrefabs = new[]
		{
			Resources.Load<GameObject>("UIBattleResult_Loot"), Resources.Load<GameObject>("UIBattleResult_Objective"), Resources.Load<GameObject>("UIBattleResult_Mission"),
		};
		page.huntingPopup_Prefab.GetComponent<UIBattleResult_Hunting_Popup>().componentPrefabs = new[]
		{
			Resources.Load<GameObject>("UIBattleResult_HuntingTranscript"), Resources.Load<GameObject>("UIBattleResult_Loot"),
		};
	}
}
