// What the game modes' scene files hold besides their root controllers, as their inspector sets them.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Minigame scene: its battle HUD is the minigame's (isMiniGame), the reward table popup is one object that the
/// scene controller and the HUD both name, the result popup waits hidden; the reward popup's Back button closes it
/// (onClickBack), the result popup's OK button ends the game (EndMinigame).
/// </summary>
public class MinigameScene : MonoBehaviour
{
	void Awake()
	{
		MinigameSceneController game = FindObjectOfType<MinigameSceneController>();
		BattleUIController ui = FindObjectOfType<BattleUIController>();
		ui.isMiniGame = true;
		ui.minigameRewardPopup = game.rewardPopup;
		game.resultPopup.gameObject.SetActive(false);
		CoverPageScene.AddButton(game.rewardPopup.transform, "Back").onClick.AddListener(game.rewardPopup.onClickBack);
		CoverPageScene.AddButton(game.resultPopup.transform, "OK").onClick.AddListener(game.EndMinigame);
	}
}

/// <summary>The NewTutorialScene scene: Liv's classroom and the retry classroom wait hidden until the battle shows them.</summary>
public class NewTutorialScene : MonoBehaviour
{
	void Awake()
	{
		NewTutorialSceneController tutorial = FindObjectOfType<NewTutorialSceneController>();
		tutorial.classRoom.gameObject.SetActive(false);
		tutorial.retryClassRoom.gameObject.SetActive(false);
	}
}
