/*
 * Carries one team page for the team snap view: the team, its position in the server team list,
 * the team count handed to the page, and the stage it is checked against.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UISelectTeam_MyTeam_SnapViewData : SnapViewData
{
	public UISelectTeam_MyTeam_SnapViewData(int serverIndex, int totalTeams, UIStageData stageData, UITeamData teamData)
	{
		this.teamData = teamData;
		this.serverIndex = serverIndex;
		this.totalTeams = totalTeams;
		this.stageData = stageData;
	}
	public UITeamData teamData { get; private set; }
	public int serverIndex { get; private set; }
	public int totalTeams { get; private set; }
	public UIStageData stageData { get; private set; }
}
