// What the menu's prefabs hold and wire in their inspector (prefabs are not written; the player builds them once the
// assets are loaded, as BattlePrefabs does): a friend list slot's touch button, the slot's child, sends its touches
// to its scroll view (OnTouchSlot), which opens the friend's popup on a tap (the prefab names that button
// friendButton); the old menu scroll's buttons sit in its content, which its Hide hides; a list's scroll view (the
// vertical scroll core) is a page tall; a ranking row's rank label sits on its rank badge; the ranking home canvas
// holds its four sections.
using UnityEngine;

public static class MenuPrefabs
{
	public static void Build()
	{
		UIFriendScrollView friends = Common.GetResources("Prefabs/UI/MainUI/UIFriendScrollView").GetComponent<UIFriendScrollView>();
		FriendSlot slot = friends.icon.GetComponent<FriendSlot>();
		tk2dButton touch = slot.button;
		touch.transform.SetParent(slot.transform, false); // the slot's own child: a tap finds the slot as its parent
		touch.targetObject = friends.gameObject;
		touch.messageName = "OnTouchSlot";
		touch.name = "friendButton";

		UIMenuScroll menu = Common.GetResources("Prefabs/UI/MainUI/UIMenuScroll").GetComponent<UIMenuScroll>();
		menu.scrollContent.SetParent(menu.content.transform, false);
		menu.menuButtonList[0].transform.SetParent(menu.scrollContent, false);

		RankingSlot row = Common.GetResources("Prefabs/UI/MainUI/UIRankingScrollView").GetComponent<UIRankingScrollView>().icon.GetComponent<RankingSlot>();
		row.rankLabel.transform.SetParent(row.rankBg.transform, false);

		MainUIConfig.GetInstance().verticalScrollCore_GO.GetComponent<VerticalScrollCore>().maskRectT.sizeDelta = new Vector2(640f, 900f);

		var ranking = (UIRankingHome_MainUICanvas)Resources.Load<MainUICanvas>("MainUI/Canvases/UIRankingHome_MainUICanvas");
		ranking.components = new UIRankingHome_ComponentBase[]
		{
			ranking.mainContent_RT.Find("stageInfo").GetComponent<UIRankingHome_Component_StageInfo>(),
			ranking.mainContent_RT.Find("personalRank").GetComponent<UIRankingHome_Component_PersonalRank>(),
			ranking.mainContent_RT.Find("todayScore").GetComponent<UIRankingHome_Component_TodayScore>(),
			ranking.mainContent_RT.Find("cooperationRank").GetComponent<UIRankingHome_Component_CooperationRank>(),
		};
	}
}
