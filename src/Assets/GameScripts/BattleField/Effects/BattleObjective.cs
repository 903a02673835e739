/*
 * Copies the chapter and stage names from the scene controller's game data into the two labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleObjective : MonoBehaviour
{
	public	Text					islandLabel;
	public	Text					stageLabel;

	public void SetUp()
	{
		islandLabel.text		= TempSceneController.GetInstance().gameData.stageInfo.chapterName;
		stageLabel.text			= TempSceneController.GetInstance().gameData.stageInfo.stageName;
	}
}
