using System.Collections.Generic;

/// <summary>The result of a stage the client submits: moves, turns, coins, and the state of every objective, monster and hero.</summary>
public class MatchResultServerData
{
	public int stageID;
	public int teamID;
	public int userStageID;
	public int money;
	public int turn;
	public int move;
	public List<StagePropsServerData> props;
	public List<StageObjectiveServerData> objectives;
	public List<MatchResultMonsterServerData> monsters;
	public List<MatchResultHeroServerData> heroes;
	public List<StageLimitServerData> limits;
	public List<int> gamePoint;

	public MatchResultServerData(int stageID, int teamID, int userStageID, int money, int turn, int move, List<StagePropsServerData> props, List<StageObjectiveServerData> objectives, List<MatchResultMonsterServerData> monsters, List<MatchResultHeroServerData> heroes, List<StageLimitServerData> limits)
	{
		this.stageID = stageID;
		this.teamID = teamID;
		this.userStageID = userStageID;
		this.money = money;
		this.turn = turn;
		this.move = move;
		this.props = props;
		this.objectives = objectives;
		this.monsters = monsters;
		this.heroes = heroes;
		this.limits = limits;
	}
}
