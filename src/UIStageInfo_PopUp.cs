using UnityEngine.UI;

/// <summary>
/// The popup about a stage before it starts, made by MainUIConfig (its prefab holds the content)
/// </summary>
public class UIStageInfo_PopUp : MainUIPopUp
{
	public Text stageName_Label;
	public Text ap_Label;

	/// <summary>Shows the stage's name and AP cost to look at only: its one button closes it.</summary>
	public void SetupAndPreview(UIStageData stageData)
	{
		stageName_Label.text = stageData.stageName;
		ap_Label.text = stageData.requiredAp.ToString();
		// Preview has one button and no start action, so nothing about the team or partner is
		// touched.
		SetupButton(new MainUIGeneralPopup_ButtonData(StringDefine.OK, null, true).SetBackAction(true), null);
		Register();
	}

	/// <summary>Shows the stage before a play with this partner and team: start goes to the battle, back closes.</summary>
	public void SetupAndShow(UIStageData stageData, UIFriendData friendData, UITeamData teamData)
	{
		stageName_Label.text = stageData.stageName;
		ap_Label.text = stageData.requiredAp.ToString();

		var back = new MainUIGeneralPopup_ButtonData(StringDefine.BACK, null, true).SetBackAction(true).SetButtonStyle(MainUIGeneralPopup_ButtonData.Style.DARK);
		var start = new MainUIGeneralPopup_ButtonData(StringDefine.BATTLE_START, () =>
		{
			// These values are written only when start is pressed, so backing out leaves the
			// earlier team, partner and stage selection as it was.
			GlobalData.GetInstance().currentTeamId = teamData.teamId;
			GlobalData.GetInstance().partnerUserId = friendData.userID;
			GlobalData.GetInstance().partnerTeamId = friendData.friendServerData.teamID;
			// The stage's chapterId goes into selectedIslandId1.
			Game.mainUIController.selectedIslandId1 = stageData.chapterId;
			Game.mainUIController.selectedWorldId = stageData.worldData.worldId;
			Game.mainUIController.selectedStageId = stageData.stageId;
			// The scene change comes last, after every selection above is set.
			Game.mainUIController.GoBattleScene();
		}, true);
		SetupButton(back, start);
		Register();
	}
}
