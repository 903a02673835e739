/// <summary>
/// The rules of the stage objectives (stageObjective "type"): whether an objective is won or lost now.
/// </summary>
public class ObjectiveLookUp
{
	public enum ObjectiveType
	{
		KILL_ALL_MONSTER = 1,
		MOVE_LIMIT = 2,
		NO_OBJECTIVE = 5,
	}

	/// <summary>Kill all: every wave came and no monster is left. Move limit: all killed within value1 moves.</summary>
	public static bool CheckWin(ObjectiveType type, StageObjectiveServerData objective)
	{
		TempSceneController scene = TempSceneController.GetInstance();
		switch (type)
		{
			case ObjectiveType.KILL_ALL_MONSTER:
				return allMonstersKilled(scene);
			case ObjectiveType.MOVE_LIMIT:
				return allMonstersKilled(scene) && scene.moveCount <= (float)objective.value1;
			default:
				return false;
		}
	}

	/// <summary>Move limit: lost once the moves pass value1 with monsters left.</summary>
	public static bool CheckLose(ObjectiveType type, StageObjectiveServerData objective)
	{
		TempSceneController scene = TempSceneController.GetInstance();
		switch (type)
		{
			case ObjectiveType.MOVE_LIMIT:
				return scene.moveCount > (float)objective.value1 && !allMonstersKilled(scene);
			default:
				return false;
		}
	}

	private static bool allMonstersKilled(TempSceneController scene)
	{
		return (int)scene.wave >= (int)scene.totalWave && scene.getActiveMonsterList().Count == 0;
	}
}
